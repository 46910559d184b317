/*
 * Asks the travel service to authenticate a customer and returns the redirect URL it answers with.
 * Body sends the Session from TravelRQ, the program and user IDs, and a customer record in which
 * only the account number and foreign ID are filled. HandleResonde reads the answer code and the
 * optional urlRedirect from the authCustomerResponse element.
 */
using System.Linq;
using System.Xml.Linq;

namespace WSClient.Travel.Request
{
    public class AuthCustomerRQ : TravelRQ<Response.AuthCustomerRP>
    {
        public long ProgramId { get; set; }
        public long UserID { get; set; }
        public string AccountNumber { get; set; }

        public string ForeignId { get; set; }


        protected override string Body()
        {
            // The envelope uses SOAP encoding style with an xsi:type on every element. The other
            // customer fields are sent as empty elements, and a null AccountNumber or ForeignId
            // becomes an empty string before escaping.
            return $@"<soapenv:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:trav='https://tools.travel.example/apis/travel/1_4/travel.php'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <trav:AuthCustomer soapenv:encodingStyle='http://schemas.xmlsoap.org/soap/encoding/'>
                                 <authCustomerRequest xsi:type='trav:authCustomerRequest'>
                                    <sessionID xsi:type='xsd:string'>{System.Security.SecurityElement.Escape(Session)}</sessionID>
                                    <programID xsi:type='xsd:int'>{ProgramId}</programID>
                                    <userID xsi:type='xsd:int'>{UserID}</userID>
                                    <customer xsi:type='trav:customer'>
                                       <name xsi:type='xsd:string'></name>
                                       <!--Optional:-->
                                       <surname xsi:type='xsd:string'></surname>
                                       <birthday xsi:type='xsd:dateTime'></birthday>
                                       <accountNumber xsi:type='xsd:string'>{System.Security.SecurityElement.Escape(AccountNumber ?? "")}</accountNumber>
                                       <accountPointBalance xsi:type='xsd:string'></accountPointBalance>
                                       <email xsi:type='xsd:string'></email>
                                       <foreignId xsi:type='xsd:string'>{System.Security.SecurityElement.Escape(ForeignId ?? "")}</foreignId>
                                       <agentId xsi:type='xsd:string'></agentId>
                                    </customer>
                                 </authCustomerRequest>
                              </trav:AuthCustomer>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        protected override Response.AuthCustomerRP HandleResonde(string responseString)
        {
            XDocument doc;

            // With CheckCharacters off, characters that XML forbids in the reply do not make
            // loading throw.
            var setting = new System.Xml.XmlReaderSettings() { CheckCharacters = false };
            using (var stringReader = new System.IO.StringReader(responseString))
                using (var xmlReader = System.Xml.XmlReader.Create(stringReader, setting))
                    doc = XDocument.Load(xmlReader);

            // Children are read by unqualified name, so answerCode and urlRedirect must carry no
            // namespace. A missing answerCode throws, while a missing urlRedirect leaves
            // UrlRedirect null.
            return doc.Descendants().Where(x => x.Name.LocalName == "authCustomerResponse").Select(x => new Response.AuthCustomerRP()
            {
                AnswerCode = int.Parse(x.Element("answerCode").Value),
                UrlRedirect = x.Element("urlRedirect")?.Value
            }).First();
        }
    }
}
