/*
 * Signs an operator into the travel service and maps the reply into a session, a user ID and a
 * program. The username and password default to values from Settings and can be replaced before
 * sending. Body escapes them into the envelope, and HandleResonde reads the loginOpResponse
 * element.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using WSClient.Model.Travel;

namespace WSClient.Travel.Request
{
    public class LoginOpRQ : TravelRQ<Response.LoginOpRP>
    {

        public string UsernameOp { get; set; } = bravovan.Settings.TRAVEL_USERNAME;
        public string Password { get; set; } = bravovan.Settings.TRAVEL_PASSWORD;


        protected override string Body()
        {
            // TRAVEL_NS is joined into the trav namespace declaration by concatenation. The
            // credentials are escaped, so a & or < in a password cannot break the XML.
            return @"<soapenv:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:trav='" + bravovan.Settings.TRAVEL_NS +
                          @"'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <trav:LoginOp soapenv:encodingStyle='http://schemas.xmlsoap.org/soap/encoding/'>
                                 <loginOpRequest xsi:type='trav:loginOpRequest'>
                                    <usernameOp xsi:type='xsd:string'>" + System.Security.SecurityElement.Escape(UsernameOp) + @"</usernameOp>
                                    <password xsi:type='xsd:string'>" + System.Security.SecurityElement.Escape(Password) + @"</password>
                                 </loginOpRequest>
                              </trav:LoginOp>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        protected override Response.LoginOpRP HandleResonde(string responseString)
        {
            XDocument doc;

            var setting = new System.Xml.XmlReaderSettings() { CheckCharacters = false };
            using (var stringReader = new System.IO.StringReader(responseString))
                using (var xmlReader = System.Xml.XmlReader.Create(stringReader, setting))
                    doc = XDocument.Load(xmlReader);

            // answerCode, sessionID, userID and the first program descendant are all required. A
            // missing element throws, as does an ID that is not numeric or a programID beyond the
            // int range.
            return doc.Descendants().Where(x => x.Name.LocalName == "loginOpResponse").Select(x => new Response.LoginOpRP()
            {
                AnswerCode = int.Parse(x.Element("answerCode").Value),
                Session = x.Element("sessionID").Value,
                UserID = Int64.Parse(x.Element("userID").Value),
                Program = x.Descendants().Where(x1 => x1.Name.LocalName == "program").Select(x1 => new Program()
                {
                    ProgramID = int.Parse(x1.Element("programID").Value),
                    ProgramDescription = x1.Element("programDescription").Value
                }).First()
            }).First();
        }
    }
}
