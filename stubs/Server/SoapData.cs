// Stand-in for the programme's SOAP back end: its data (accounts, operator credentials, the
// customer-area sessions) and the rendering of an operation's data file into a SOAP envelope.
using System.Collections.Concurrent;
using System.Security;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ElsaZa.StandIn
{
    public class SoapData
    {
        /// <summary>
        /// Customer-area session token -> id of the account logged in on it ("" until a log-in).
        /// Static: every server started in one process shares it, so a cached token stays valid.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> Sessions = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Movements made by exchanges (id -> the exchange's request fields, with the account's
        /// "customerId", the "pointsTaken" and, once cancelled, "canceled" = "true"). Static like
        /// the sessions; ids are unique in the process.
        /// </summary>
        public static readonly ConcurrentDictionary<string, Dictionary<string, string>> Movements = new ConcurrentDictionary<string, Dictionary<string, string>>();

        private static long lastMovement = 9001214;

        private readonly DataFolder data;
        private readonly Dictionary<string, string> namespaces;
        private readonly Dictionary<string, Dictionary<string, string>> operators;

        public SoapData(DataFolder data)
        {
            this.data = data;
            namespaces = Load<Dictionary<string, string>>("namespaces.json");
            operators = Load<Dictionary<string, Dictionary<string, string>>>("operators.json");
            Accounts = Load<List<Dictionary<string, string>>>("accounts.json");
        }

        /// <summary>The accounts of accounts.json (changed in memory by password changes).</summary>
        public List<Dictionary<string, string>> Accounts { get; }

        private T Load<T>(string file) => JsonSerializer.Deserialize<T>(data.Read("soap", file));

        /// <summary>The operator credentials operators.json holds for an operation, if any.</summary>
        public Dictionary<string, string> OperatorOf(string service, string operation)
        {
            return operators.TryGetValue(service + "/" + operation, out var checks) ? checks : null;
        }

        public string OpenSession(string prefix)
        {
            var token = prefix + "-" + Guid.NewGuid().ToString("N");
            Sessions[token] = "";
            return token;
        }

        /// <summary>True for a session or token that a bootstrap (Synchro, LoginWS...) handed out.</summary>
        public bool IsOpen(string token) => token != null && Sessions.ContainsKey(token);

        public void LogIn(string session, Dictionary<string, string> account)
        {
            Sessions[session ?? ""] = account["id"];
        }

        /// <summary>The account logged in on a customer-area session, or null.</summary>
        public Dictionary<string, string> AccountOf(string session)
        {
            return session != null && Sessions.TryGetValue(session, out var id) ? Accounts.Find(a => a["id"] == id) : null;
        }

        /// <summary>Records an exchange's movement; returns its id.</summary>
        public string OpenMovement(Dictionary<string, string> account, long points, Dictionary<string, string> request)
        {
            var id = Interlocked.Increment(ref lastMovement).ToString();
            Movements[id] = new Dictionary<string, string>(request) { ["customerId"] = account?["id"], ["pointsTaken"] = points.ToString() };
            return id;
        }

        /// <summary>Cancels a movement once: the points it took go back to its account.</summary>
        public void CancelMovement(string id)
        {
            if (id == null || !Movements.TryGetValue(id, out var movement) || movement.ContainsKey("canceled")) return;
            movement["canceled"] = "true";
            var account = Accounts.Find(a => a["id"] == movement["customerId"]);
            if (account != null) account["points"] = (long.Parse(account["points"]) + long.Parse(movement["pointsTaken"])).ToString();
        }

        public bool Exists(string service, string file) => data.Exists("soap", service, file);

        /// <summary>
        /// Reads data/soap/[service]/[file], puts each {{name}} in its place from values, wraps it in
        /// an envelope binding the prefixes of namespaces.json, lets adjust change the answer element and,
        /// when answerCode is given, sets the answer's own answerCode element to it.
        /// </summary>
        public string Render(string service, string file, IDictionary<string, string> values, int? answerCode, Action<XElement> adjust = null)
        {
            var body = Regex.Replace(data.Read("soap", service, file), @"\{\{(\w+)\}\}", m =>
                values.TryGetValue(m.Groups[1].Value, out var v)
                    ? SecurityElement.Escape(v)
                    : throw new InvalidOperationException($"{service}/{file}: no value for {m.Value}"));
            var doc = XDocument.Parse(Envelope(body));
            var answer = doc.Descendants().First(e => e.Name.LocalName == "Body").Elements().First();
            adjust?.Invoke(answer);
            if (answerCode.HasValue)
            {
                var code = answer.Elements().FirstOrDefault(e => e.Name.LocalName == "answerCode");
                if (code != null) code.Value = answerCode.Value.ToString();
            }
            return doc.Declaration + Environment.NewLine + doc;
        }

        public string Fault(string message)
        {
            return Envelope($"<soapenv:Fault><faultcode>soapenv:Server</faultcode><faultstring>{SecurityElement.Escape(message)}</faultstring></soapenv:Fault>");
        }

        private string Envelope(string body)
        {
            var declarations = string.Join(" ", namespaces.Select(n => $"xmlns:{n.Key}=\"{n.Value}\""));
            return $"<?xml version=\"1.0\" encoding=\"utf-8\"?><soapenv:Envelope {declarations}><soapenv:Body>{body}</soapenv:Body></soapenv:Envelope>";
        }
    }
}
