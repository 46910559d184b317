// Stand-in for the programme's SOAP back end (the services of 003_WSClient).
// The service comes from the URL path, the operation from the SOAP Body's first element; the answer
// is the operation's data file (data/soap/<service>/<Operation>.xml) wrapped in an envelope.
using System.Xml.Linq;

namespace ElsaZa.StandIn
{
    public static class SoapRoutes
    {
        /// <summary>Path endings of the five services (see bravovan.Settings' *_URL values).</summary>
        private static readonly (string End, string Service)[] Services =
        {
            ("/customerArea", "customerArea"),
            ("/terminal", "terminal"),
            ("/backOffice", "backOffice"),
            ("AlliancesWS.php", "alliances"),
            ("travel.php", "travel"),
            ("wsdl.php", "travel"),
        };

        public static void Map(WebApplication app, DataFolder data)
        {
            var soap = new SoapData(data);
            app.MapWhen(ctx => HttpMethods.IsPost(ctx.Request.Method) && ServiceOf(ctx.Request.Path) != null,
                branch => branch.Run(ctx => Answer(ctx, soap)));
        }

        private static string ServiceOf(PathString path)
        {
            var value = path.Value ?? "";
            return Services.Where(s => value.EndsWith(s.End, StringComparison.OrdinalIgnoreCase))
                .Select(s => s.Service).FirstOrDefault();
        }

        private static async Task Answer(HttpContext ctx, SoapData soap)
        {
            var service = ServiceOf(ctx.Request.Path);
            string text;
            using (var reader = new StreamReader(ctx.Request.Body))
            {
                text = await reader.ReadToEndAsync();
            }
            string answer;
            try
            {
                var body = XDocument.Parse(text).Descendants().First(e => e.Name.LocalName == "Body");
                var request = body.Elements().First();
                var operation = request.Name.LocalName;
                if (operation.EndsWith("Request")) operation = operation.Substring(0, operation.Length - "Request".Length);
                answer = SoapOperations.Answer(soap, service, operation, Fields(request));
                ctx.Response.StatusCode = 200;
            }
            catch (Exception e)
            {
                answer = soap.Fault(e.Message);
                ctx.Response.StatusCode = 500;
            }
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            await ctx.Response.WriteAsync(answer);
        }

        /// <summary>The request's leaf values by local name (the first one where a name repeats), and its dynamic fields.</summary>
        private static Dictionary<string, string> Fields(XElement request)
        {
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var leaf in request.Descendants().Where(e => !e.HasElements))
            {
                fields.TryAdd(leaf.Name.LocalName, leaf.Value.Trim());
            }
            // Repeated dynamic fields, each under its id: customerDynamicFields.<id> -> value.
            foreach (var field in request.Descendants().Where(e => e.Name.LocalName == "customerDynamicFields"))
            {
                var parts = field.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value.Trim());
                fields["customerDynamicFields." + parts["id"]] = parts["value"];
            }
            return fields;
        }
    }
}
