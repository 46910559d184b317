// Stand-in for the programme's SOAP back end: the few operations whose answer depends on the
// request (token bootstraps, log-ins, customer look-ups, password and profile changes). Every
// other operation answers its data file as it stands.
namespace ElsaZa.StandIn
{
    public static class SoapOperations
    {
        /// <summary>Session value that every service answers with 998 (session closed).</summary>
        public const string ClosedSession = "CLOSED-SESSION";

        public const int SessionClosed = 998;
        public const int WrongCredentials = 77;   // "Username o pass incorrectos"
        public const int NotRegistered = 59;      // "Este usuario no está registrado"
        public const int NotEnoughPoints = 67;    // "El cliente no posee puntos suficientes..."
        public const int WrongCode = 315;         // "Código de verificación incorrecto"

        /// <summary>
        /// Customer look-ups: request element -> account field. An account is found when every
        /// criterion the request fills matches (ignoring case) and at least one is filled.
        /// </summary>
        private static readonly Dictionary<string, (string Field, string AccountField)[]> Lookups =
            new Dictionary<string, (string, string)[]>
            {
                ["terminal/SearchCustomerByCard"] = new[] { ("card", "card") },
                ["terminal/GetInfo"] = new[] { ("card", "card") },
                ["terminal/SearchCustomerByPersonalData"] = new[] { ("email", "email"), ("card", "card"), ("cellphone", "mobile"), ("name", "name"), ("surname", "surname") },
                ["terminal/SearchCustomerByPersonalDataByCampaign"] = new[] { ("email", "email"), ("cellphone", "mobile"), ("name", "name"), ("surname", "surname") },
                ["terminal/SearchCustomerByIdentityCard"] = new[] { ("identityCard", "identityCard") },
                ["terminal/GetCustomersByDNI"] = new[] { ("identityCard", "identityCard") },
                ["customerArea/LoginSSO"] = new[] { ("card", "card") },
                ["customerArea/ChangePasswordByRecovery"] = new[] { ("email", "email") },
                ["customerArea/GenerateRecoveryCode"] = new[] { ("email", "email"), ("mobile", "mobile") },
                ["customerArea/ReSendRecoveryCodeToEmail"] = new[] { ("email", "email"), ("mobile", "mobile") },
                ["backOffice/ModifyUsernameAndPassword"] = new[] { ("customerId", "id") },
                ["backOffice/GenVerifyCodeByCustomer"] = new[] { ("customerID", "id") },
                ["backOffice/VerifyCodeByCustomer"] = new[] { ("customerID", "id") },
                ["travel/AuthCustomer"] = new[] { ("accountNumber", "card") },
            };

        /// <summary>
        /// Customer-area operations that need no customer logged in on the session: the token
        /// bootstrap, the log-ins, the password recovery and the registration. Every other one
        /// answers 998 (session closed) on a session no log-in opened.
        /// </summary>
        private static readonly string[] NoCustomer =
        {
            "Synchro", "Login", "LoginSSO", "GenerateRecoveryCode", "ReSendRecoveryCodeToEmail", "ChangePasswordByRecovery",
            "RegistrationVCWithVerificationCode", "VerifyEmail",
        };

        /// <summary>Request/account key of a dynamic field: DynamicField + its id.</summary>
        private const string DynamicField = "customerDynamicFields.";

        /// <summary>Customer fields that CA ModifyCustomer changes: request element -> account field.</summary>
        private static readonly (string Field, string AccountField)[] Modifiable =
        {
            ("mailContactData", "email"), ("mobileContactData", "mobile"), ("telephoneContactData", "telephone"),
            ("name", "name"), ("surname", "surname"), ("gender", "gender"), ("birthdate", "birthdate"),
            ("address", "address"), ("addressNumber", "addressNumber"), ("addressPrefix", "addressPrefix"), ("zip", "zip"),
            ("geoLevel1", "geoLevel1"), ("geoLevel2", "geoLevel2"), ("geoLevel3", "geoLevel3"),
        };

        /// <summary>Answers one operation: its data file, filled from the account it concerns.</summary>
        public static string Answer(SoapData soap, string service, string operation, Dictionary<string, string> request)
        {
            var file = operation + ".xml";
            if (!soap.Exists(service, file))
            {
                throw new InvalidOperationException($"No data for {service}/{operation} (data/soap/{service}/{file})");
            }
            var session = Field(request, "session") ?? Field(request, "sessionID") ?? Field(request, "sessionId");
            var values = new Dictionary<string, string>();
            var account = service == "customerArea" ? soap.AccountOf(session) : null;
            int? failure = null;

            var checks = soap.OperatorOf(service, operation);
            if (session == ClosedSession)
            {
                failure = SessionClosed;
            }
            else if (checks != null && checks.Any(c => Field(request, c.Key) != c.Value))
            {
                failure = WrongCredentials;
            }
            else if (service == "customerArea" && account == null && !NoCustomer.Contains(operation))
            {
                failure = SessionClosed;
            }
            else if (Lookups.TryGetValue(service + "/" + operation, out var criteria))
            {
                account = Find(soap, request, criteria);
                if (account == null) failure = NotRegistered;
            }

            if (failure == null)
            {
                switch (service + "/" + operation)
                {
                    case "customerArea/Synchro":
                        values["session"] = soap.OpenSession("CA");
                        break;
                    case "customerArea/Login":
                        account = soap.Accounts.Find(a => Same(a["username"], Field(request, "username")) && a["password"] == Field(request, "password"));
                        if (account == null) failure = WrongCredentials;
                        else soap.LogIn(session, account);
                        break;
                    case "customerArea/LoginSSO":
                        var seller = soap.Accounts.Find(a => a["role"] == "super" && Same(a["username"], Field(request, "operatorUsername")) && a["password"] == Field(request, "operatorPassword"));
                        if (seller == null) failure = WrongCredentials;
                        else soap.LogIn(session, account);
                        break;
                    case "customerArea/ChangePassword":
                        Set(account, "password", Field(request, "password"));
                        break;
                    case "customerArea/ModifyCustomer":
                        foreach (var (field, accountField) in Modifiable.Concat(request.Keys.Where(k => k.StartsWith(DynamicField)).Select(k => (k, k)))) Set(account, accountField, Field(request, field));
                        break;
                    case "customerArea/ExchangePrizes":
                        // The prize's points leave the balance of the account logged in (in memory).
                        var cost = 0L;
                        if (long.TryParse(Field(request, "pointUse"), out var price))
                        {
                            cost = price * (long.TryParse(Field(request, "quantity"), out var units) ? units : 1);
                            var balance = long.Parse(account["points"]);
                            if (balance < cost) failure = NotEnoughPoints;
                            else account["points"] = (balance - cost).ToString();
                        }
                        // The exchange is a movement, which the back office can cancel.
                        if (failure == null) values["movementId"] = soap.OpenMovement(account, cost, request);
                        break;
                    case "backOffice/CancelTransactionById":
                        soap.CancelMovement(Field(request, "movementID"));
                        break;
                    case "customerArea/ChangePasswordByRecovery":
                        if (Field(request, "verificationCode") != account["verificationCode"]) failure = WrongCode;
                        else Set(account, "password", Field(request, "newPassword"));
                        break;
                    case "backOffice/VerifyCodeByCustomer":
                        if (Field(request, "verificationCode") != account["verificationCode"]) failure = WrongCode;
                        break;
                    case "backOffice/ModifyUsernameAndPassword":
                        Set(account, "username", Field(request, "username"));
                        Set(account, "password", Field(request, "password"));
                        break;
                    case "terminal/SynchroAndLogin":
                        values["sessionID"] = soap.OpenSession("TE");
                        break;
                    case "backOffice/Synchro":
                        values["sessionId"] = soap.OpenSession("BO");
                        break;
                    case "alliances/LoginWS":
                        values["token"] = soap.OpenSession("AL");
                        break;
                    case "alliances/Contacto":
                        if (!soap.IsOpen(Field(request, "token"))) failure = SessionClosed;
                        break;
                    case "travel/LoginOp":
                        values["sessionID"] = soap.OpenSession("TR");
                        break;
                }
            }

            // Placeholders name the fields of the account concerned: the one found, else the one
            // logged in on the session, else the first account (the plain customer).
            foreach (var field in (failure == null ? account : null) ?? soap.Accounts[0])
            {
                values.TryAdd(field.Key, field.Value);
            }
            if (failure != null && soap.Exists(service, operation + ".error.xml"))
            {
                file = operation + ".error.xml";
            }
            else if (failure == null)
            {
                // A variant for one request value, e.g. GetGeoLevels.fatherId-9.xml, stands in for the plain file.
                file = request.Select(f => $"{operation}.{f.Key}-{f.Value}.xml").FirstOrDefault(v => soap.Exists(service, v)) ?? file;
            }
            values.TryAdd("movementId", "0");   // a refused exchange makes no movement
            var kind = Field(request, "kind");
            return soap.Render(service, file, values, failure,
                operation == "GetMovements" && !string.IsNullOrEmpty(kind) ? answer => KeepKind(answer, kind)
                : service + "/" + operation == "customerArea/GetCustomer" && failure == null ? answer => KeepDynamicFields(answer, account)
                : Paged.Contains(operation) ? answer => KeepPage(answer, Field(request, "InitLimit"), Field(request, "rowCount"))
                : (Action<System.Xml.Linq.XElement>)null);
        }

        /// <summary>GetCustomer: the dynamic fields ModifyCustomer gave the account, in place of the file's or added.</summary>
        private static void KeepDynamicFields(System.Xml.Linq.XElement answer, Dictionary<string, string> account)
        {
            var customer = answer.Elements().First(e => e.Name.LocalName == "customer");
            var ns = customer.Name.Namespace;
            foreach (var field in account.Where(f => f.Key.StartsWith(DynamicField)))
            {
                var id = field.Key.Substring(DynamicField.Length);
                var element = customer.Elements(ns + "customerDynamicFields").FirstOrDefault(e => (string)e.Element(ns + "id") == id);
                if (element == null)
                {
                    customer.Elements(ns + "customerDynamicFields").Last().AddAfterSelf(element =
                        new System.Xml.Linq.XElement(ns + "customerDynamicFields", new System.Xml.Linq.XElement(ns + "id", id), new System.Xml.Linq.XElement(ns + "value")));
                }
                element.Element(ns + "value").Value = field.Value;
            }
        }

        /// <summary>Operations whose "prizes" are answered one page at a time (the request's pagination).</summary>
        private static readonly string[] Paged = { "GetExchangedPrizes", "GetNotExchangedPrizes" };

        /// <summary>A paged answer: only the rowCount entries from InitLimit on; recordsTotal keeps the whole count.</summary>
        private static void KeepPage(System.Xml.Linq.XElement answer, string initLimit, string rowCount)
        {
            if (!int.TryParse(initLimit, out var from) || !int.TryParse(rowCount, out var count)) return;
            var entries = answer.Elements().Where(e => e.Name.LocalName == "prizes").ToList();
            foreach (var entry in entries.Where((e, i) => i < from || i >= from + count))
            {
                entry.Remove();
            }
            var start = answer.Descendants().FirstOrDefault(e => e.Name.LocalName == "InitLimit");
            if (start != null) start.Value = initLimit;
        }

        /// <summary>GetMovements with a kind: only the movements of that kind, and their count.</summary>
        private static void KeepKind(System.Xml.Linq.XElement answer, string kind)
        {
            var movements = answer.Elements().Where(e => e.Name.LocalName == "movements").ToList();
            foreach (var container in movements.Where(c => c.Descendants().First(e => e.Name.LocalName == "kind").Value != kind))
            {
                container.Remove();
            }
            var records = answer.Descendants().FirstOrDefault(e => e.Name.LocalName == "recordsTotal");
            if (records != null) records.Value = movements.Count(c => c.Parent != null).ToString();
        }

        private static string Field(Dictionary<string, string> request, string name)
        {
            return request.TryGetValue(name, out var value) ? value : null;
        }

        /// <summary>Changes an account field in memory (until the server stops); an empty value leaves it.</summary>
        private static void Set(Dictionary<string, string> account, string field, string value)
        {
            if (!string.IsNullOrEmpty(value)) account[field] = value;
        }

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private static Dictionary<string, string> Find(SoapData soap, Dictionary<string, string> request, (string Field, string AccountField)[] criteria)
        {
            var given = criteria.Where(c => !string.IsNullOrEmpty(Field(request, c.Field))).ToList();
            return given.Count == 0 ? null
                : soap.Accounts.Find(a => given.All(c => a.TryGetValue(c.AccountField, out var v) && Same(v, Field(request, c.Field))));
        }
    }
}
