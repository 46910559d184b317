/*
 * Logs an operator into the back-office service and parses the reply into a LoginRP. Body sends
 * the session id together with the escaped credentials. HandleResonde loads the reply XML, finds
 * the LoginResponse element, and reads its answer code. It then builds one Operator from the first
 * operator element, including that operator's list of flags.
 */
using System;
namespace WSClient.BackOffice.Request
{
    using bravovan.BackOffice;
    using bravovan;
    using System;
    using System.Linq;
    using System.IO;
    using System.Security;
    using System.Xml;
    using System.Xml.Linq;
    using WSClient.BackOffice.Response;
    using WSClient.Model;

    public class LoginRQ : BackOfficeRQ<LoginRP>
    {
        // Input Data
        public string Username { get; set; }
        /// <summary>
        /// Username and Password are XML-escaped in Body, so a password containing &lt; or &amp;
        /// still yields well-formed XML. SessionID is inserted without escaping.
        /// </summary>
        public string Password { get; set; }

        public LoginRQ() : base() { }

        protected override string Body()
        {
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.BACK_OFFICE_NS + @"'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:LoginRequest>
                             <fid:sessionId>" + SessionID + @"</fid:sessionId>
                             <fid:username>" + SecurityElement.Escape(Username) + @"</fid:username>
                             <fid:password>" + SecurityElement.Escape(Password) + @"</fid:password>
                          </fid:LoginRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
        }

        protected override LoginRP HandleResonde(string responseString)
        {
            XDocument doc;

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CheckCharacters = false;
            using (var sr = new StringReader(responseString))
            using (var reader = XmlReader.Create(sr, settings))
                doc = XDocument.Load(reader);

            string n = "{" + Settings.BACK_OFFICE_NS + "}";

            string n2 = "{" + Settings.BACK_OFFICE_NS2 + "}";

            var response = from x in doc.Descendants()
                           where x.Name.LocalName == "LoginResponse"
                           select new LoginRP
                           {
                               // Operator is the first element with local name operator at any
                               // depth below the response, in any namespace. A reply without one
                               // makes the inner First throw InvalidOperationException.
                               AnswerCode = int.Parse(x.Element(n + "answerCode").Value),
                               Operator = (from x1 in x.Descendants().Where(x1 => x1.Name.LocalName == "operator")
                                           select new Operator
                                           {
                                               // Name is read through a string cast, so a missing
                                               // name element gives null. Id, username, surname and
                                               // language must be present, and language is parsed
                                               // as a short, so a value outside -32768 to 32767
                                               // throws OverflowException.
                                               Id = int.Parse(x1.Element(n2 + "id").Value),
                                               Username = x1.Element(n2 + "username").Value,
                                               Name = (string)x1.Element(n2 + "name"),
                                               Surname = x1.Element(n2 + "surname").Value,
                                               Language = short.Parse(x1.Element(n2 + "language").Value),
                                               Flags = (from x2 in x1.Descendants(n + "flags")
                                                        select new Flag
                                                        {
                                                            // Each flags entry under the operator holds an inner
                                                            // flags number and an isEnabled text. Only the exact
                                                            // text "true" sets IsEnabled, so "True" or "1" give
                                                            // false.
                                                            Flags = short.Parse(x2.Element(n2 + "flags").Value),
                                                            IsEnabled = (x2.Element(n2 + "isEnabled").Value == "true")
                                                        }).ToList(),
                                           }).First()
                           };
            // The outer First picks the first LoginResponse element, and it throws
            // InvalidOperationException when the reply contains none.
            return response.First();
        }
    }
}
