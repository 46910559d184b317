/*
 * Asks the back office to check a verification code for one customer through the SOAP
 * VerifyCodeByCustomerRequest and returns the answer code from the reply. Body fills the envelope
 * from SessionID, CustomerID and VerificationCode; HandleResonde reads answerCode in the
 * BACK_OFFICE_NS namespace from the first VerifyCodeByCustomerResponse.
 */
using bravovan;
using bravovan.BackOffice;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using Common;
using WSClient.BackOffice.Response;

namespace WSClient.BackOffice.Request
{
    public class VerifyCodeByCustomerRQ : BackOfficeRQ<VerifyCodeByCustomerRP>
    {
        public long CustomerID { get; set; }
        public string VerificationCode { get; set; }

        public VerifyCodeByCustomerRQ()
        {

        }

        protected override string Body()
        {
            // The session and code are escaped, while CustomerID is a long written as its decimal
            // digits and is 0 when unset. A null SessionID or VerificationCode gives an empty
            // element, since SecurityElement.Escape(null) returns null and string.Format writes
            // null as nothing.
            var body =
            string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:VerifyCodeByCustomerRequest>
                                 <fid:sessionID>{1}</fid:sessionID>
                                 <fid:customerID>{2}</fid:customerID>
                                 <fid:verificationCode>{3}</fid:verificationCode>
                              </fid:VerifyCodeByCustomerRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>", Settings.BACK_OFFICE_NS,
                                       SecurityElement.Escape(this.SessionID), 
                                       this.CustomerID,
                                       SecurityElement.Escape(this.VerificationCode));
            return body;
        }

        protected override VerifyCodeByCustomerRP HandleResonde(string responseString)
        {
            XDocument xdoc = null;
            using (var sr = new StringReader(responseString))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.CheckCharacters = false;
                using (var reader = XmlReader.Create(sr, settings))
                {
                    xdoc = XDocument.Load(reader);
                }
            }

            var ns = "{" + Settings.BACK_OFFICE_NS + "}";

            var result = from x in xdoc.Descendants()
                         where x.Name.LocalName == "VerifyCodeByCustomerResponse"
                         select new VerifyCodeByCustomerRP
                         {
                             // answerCode must sit in BACK_OFFICE_NS: a missing one throws
                             // NullReferenceException, and with no VerifyCodeByCustomerResponse at
                             // all First throws InvalidOperationException.
                             AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                         };

            return result.First();
        }
    }
}
