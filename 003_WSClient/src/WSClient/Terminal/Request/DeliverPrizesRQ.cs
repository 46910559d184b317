/*
 * Builds the SOAP envelope for a prize delivery call to the terminal service and reads the answer
 * code back from the reply. Body puts the session, campaign, customer, card, prize, exchange code
 * and notes into fixed XML, escaping every string field. HandleResonde parses the reply text and
 * keeps only the answer code, while TerminalRQ supplies the endpoint and the one-time session
 * retry.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace WSClient.Terminal.Request
{
    public class DeliverPrizesRQ : TerminalRQ<Response.DeliverPrizesRP>
    {
        public String Card { get; set; }

        public long CampaignID { get; set; }

        public long CustomerID { get; set; }

        public long PrizeID { get; set; }

        public string ExchangeCode { get; set; }

        public string Notes { get; set; }

        protected override string Body()
        {
            // Numeric IDs go in as decimal text. String fields pass through
            // SecurityElement.Escape, so characters such as < and & become entities, and a null
            // string gives an empty element.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{bravovan.Settings.TERMINAL_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:DeliverPrizesRequest>
                                 <fid:sessionID>{System.Security.SecurityElement.Escape(SessionID)}</fid:sessionID>
                                 <fid:campaignID>{CampaignID}</fid:campaignID>
                                 <fid:customerID>{CustomerID}</fid:customerID>
                                 <fid:card>{System.Security.SecurityElement.Escape(Card)}</fid:card>
                                 <fid:prizeID>{PrizeID}</fid:prizeID>
                                 <fid:exchangeCode>{System.Security.SecurityElement.Escape(ExchangeCode)}</fid:exchangeCode>
                                 <fid:notes>{System.Security.SecurityElement.Escape(Notes)}</fid:notes>
                              </fid:DeliverPrizesRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        protected override Response.DeliverPrizesRP HandleResonde(string responseString)
        {
            XDocument doc;
            String ns;

            // With CheckCharacters off, the reader accepts characters that XML 1.0 forbids instead
            // of throwing while loading.
            var setting = new System.Xml.XmlReaderSettings() { CheckCharacters = false };
            using (var stringReader = new System.IO.StringReader(responseString))
                using (var xmlReader = System.Xml.XmlReader.Create(stringReader, setting))
                    doc = XDocument.Load(xmlReader);

            ns = "{" + bravovan.Settings.TERMINAL_AREA_NS + "}";

            // The response element is matched by local name in any namespace, but answerCode must
            // be in TERMINAL_AREA_NS. A missing answerCode or non-numeric text throws, and First
            // throws when no DeliverPrizesResponse is present.
            return doc.Descendants().Where(x => x.Name.LocalName == "DeliverPrizesResponse").Select(x => new Response.DeliverPrizesRP()
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
            }).First();
        }

    }
}
