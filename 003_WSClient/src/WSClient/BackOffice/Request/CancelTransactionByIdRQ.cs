/*
 * Builds a SOAP envelope asking the back-office service to cancel one movement by its ID for the
 * current session. It then turns the service's reply into a CancelTransactionByIdRP that carries
 * only the parsed answer code.
 */
using bravovan.BackOffice;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.BackOffice.Response;

namespace WSClient.BackOffice.Request
{
    public class CancelTransactionByIdRQ : BackOfficeRQ<CancelTransactionByIdRP>
    {
        public long MovementID { get; set; }

        public string Notes { get; set; }

        protected override string Body()
        {
            // Notes goes through SecurityElement.Escape, so "A&B" is sent as "A&amp;B". A null
            // Notes reaches string.Format as null and yields an empty notes element; MovementID is
            // always written.
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:CancelTransactionByIdRequest>
                                 <fid:sessionID>{1}</fid:sessionID>
                                 <fid:movementID>{2}</fid:movementID>
                                 <fid:notes>{3}</fid:notes>
                              </fid:CancelTransactionByIdRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>", bravovan.Settings.BACK_OFFICE_NS, SessionID, MovementID, Notes == null ? null : SecurityElement.Escape(Notes));
        }

        protected override CancelTransactionByIdRP HandleResonde(string responseString)
        {
            XDocument xDoc;

            // With CheckCharacters off, the reader does not reject characters outside the XML
            // character range, so such replies still load.
            var xmlReaderSettings = new System.Xml.XmlReaderSettings()
            {
                CheckCharacters = false
            };

            using (var stringReader = new System.IO.StringReader(responseString))
            {
                using (var xmlReader = System.Xml.XmlReader.Create(stringReader, xmlReaderSettings))
                {
                    xDoc = XDocument.Load(xmlReader);
                }
            }

            string ns = "{" + bravovan.Settings.BACK_OFFICE_NS + "}";

            // The response element is matched by local name in any namespace, and First throws
            // InvalidOperationException when the reply holds no CancelTransactionByIdResponse.
            return (from x in xDoc.Descendants()
                    where x.Name.LocalName == "CancelTransactionByIdResponse" 
                    select new CancelTransactionByIdRP
                    {
                        // answerCode must sit in BACK_OFFICE_NS under the response element; if it
                        // is missing, Element returns null and .Value throws. Text such as "0"
                        // parses to 0.
                        AnswerCode = int.Parse(x.Element(ns + "answerCode").Value)
                    }).First();
        }
    }
}
