/*
 * Changes a customer's username and password through the back office. Body always writes the
 * session, customer ID, username and password, escaping the strings, so a null credential goes out
 * as an empty element. HandleResonde returns only the answer code, read from BACK_OFFICE_NS.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using bravovan.BackOffice.Response;

namespace bravovan.BackOffice.Request
{
    public class ModifyUsernameAndPasswordRQ : BackOfficeRQ<ModifyUsernameAndPasswordRP>
    {
            public Int64 CustomerId { get; set; }

            public string Username { get; set; }

            public string Password { get; set; }

        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.BACK_OFFICE_NS}'>
                        <soapenv:Header/>
                        <soapenv:Body>  
                            <fid:ModifyUsernameAndPasswordRequest>
                                <fid:sessionID>{System.Security.SecurityElement.Escape(SessionID)}</fid:sessionID>    
                                <fid:customerId>{CustomerId}</fid:customerId>     
                                <fid:username>{System.Security.SecurityElement.Escape(Username)}</fid:username>      
                                <fid:password>{System.Security.SecurityElement.Escape(Password)}</fid:password>       
                            </fid:ModifyUsernameAndPasswordRequest>        
                        </soapenv:Body>
                    </soapenv:Envelope> ";
        }

        protected override ModifyUsernameAndPasswordRP HandleResonde(string responseString)
        {
            XDocument doc;
            String ns;

            // Turning CheckCharacters off keeps forbidden characters in the reply from aborting
            // the load.
            var setting = new System.Xml.XmlReaderSettings() { CheckCharacters = false };
            using (var stringReader = new System.IO.StringReader(responseString))
                using (var xmlReader = System.Xml.XmlReader.Create(stringReader, setting))
                    doc = XDocument.Load(xmlReader);

            ns = "{" + Settings.BACK_OFFICE_NS + "}";

            // Matching by local name accepts any prefix or namespace on the response element, but
            // answerCode itself must be qualified with BACK_OFFICE_NS. int.Parse throws on a
            // missing or non-numeric code.
            return doc.Descendants().Where(x => x.Name.LocalName == "ModifyUsernameAndPasswordResponse").Select(x => new ModifyUsernameAndPasswordRP()
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value)
            }).First();
        }
    }
}
