// Stand-in for the programme's REST back end (the calls of 001_APIClient): transfers and gift
// cards, missions, and the CytaLio content calls. Each call answers the JSON kept in
// data/rest/NAME.json (NAME = the last part of its path, or the Service-Name header of a
// missions call); credentials.json holds the Basic credentials each group of calls accepts.
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ElsaZa.StandIn
{
    public static class RestRoutes
    {
        private static readonly JsonSerializerOptions Relaxed = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static void Map(WebApplication app, DataFolder data)
        {
            // The clients join base URL and path in several ways ("//mx/...", ".../mx/api" with or
            // without the last slash), so repeated and trailing slashes are not told apart.
            app.Use(async (ctx, next) =>
            {
                var path = Regex.Replace(ctx.Request.Path.Value ?? "", "/+", "/").TrimEnd('/');
                var call = Regex.Match(path, @"^/(?:api/V1|mx/CytaLio/app/public)/([\w-]+)$");
                if (ctx.Request.Method != "POST" || !(call.Success || path == "/mx/api"))
                {
                    await next(ctx);
                    return;
                }
                // Both missions calls post to one URL; the Service-Name header names the call.
                var name = call.Success ? call.Groups[1].Value : ctx.Request.Headers["Service-Name"].ToString();
                await Answer(ctx, data, name);
            });
        }

        /// <summary>
        /// Answers a call from its data file: "unauthorized" when "auth" names credentials the
        /// call does not carry, the "refused" answer when a request field holds one of the values
        /// listed there, else "answer" (for clientMissions only the missions of the status asked for).
        /// </summary>
        private static async Task Answer(HttpContext ctx, DataFolder data, string name)
        {
            if (!name.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '-') || !data.Exists("rest", name + ".json"))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            var route = JsonNode.Parse(data.Read("rest", name + ".json"));
            var fields = await Fields(ctx.Request);
            var answer = route["answer"];
            var refused = route["refused"]?.AsObject();
            if (route["auth"] != null && !Authorized(ctx.Request, data, (string)route["auth"]))
            {
                ctx.Response.StatusCode = 401;
                answer = route["unauthorized"];
            }
            else if (refused != null && refused.Any(p => p.Key != "answer"
                && fields.TryGetValue(p.Key, out var value) && p.Value.AsArray().Any(v => (string)v == value)))
            {
                answer = refused["answer"];
            }
            else if (name == "clientMissions" && fields.TryGetValue("statusMission", out var status) && status != "")
            {
                answer["result"] = new JsonArray(answer["result"].AsArray()
                    .Where(m => m["Mission"]["mission_status"].ToString() == status)
                    .Select(m => m.DeepClone()).ToArray());
            }
            ctx.Response.ContentType = "application/json";
            await ctx.Response.WriteAsync(answer.ToJsonString(Relaxed));
        }

        /// <summary>True when the Basic credentials of the call are those kept under group.</summary>
        private static bool Authorized(HttpRequest request, DataFolder data, string group)
        {
            var expected = JsonNode.Parse(data.Read("rest", "credentials.json"))[group];
            var header = request.Headers.Authorization.ToString();
            if (expected == null || !header.StartsWith("Basic "))
            {
                return false;
            }
            try
            {
                var given = Encoding.ASCII.GetString(Convert.FromBase64String(header.Substring(6)));
                return given == $"{expected["username"]}:{expected["password"]}";
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>The request's form fields (url-encoded or multipart) or its JSON object's values.</summary>
        private static async Task<Dictionary<string, string>> Fields(HttpRequest request)
        {
            if (request.HasFormContentType)
            {
                var form = await request.ReadFormAsync();
                return form.ToDictionary(f => f.Key, f => f.Value.ToString());
            }
            if (request.ContentType?.StartsWith("application/json") == true)
            {
                using var reader = new StreamReader(request.Body);
                if (JsonNode.Parse(await reader.ReadToEndAsync()) is JsonObject json)
                {
                    return json.Where(p => p.Value is JsonValue).ToDictionary(p => p.Key, p => p.Value.ToString());
                }
            }
            return new Dictionary<string, string>();
        }
    }
}
