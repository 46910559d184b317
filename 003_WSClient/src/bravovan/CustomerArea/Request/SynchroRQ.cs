/*
 * Sends a synchronisation request, given a kind and a campaign id, to the customer-area service.
 * It returns the answer code together with the session string from the reply.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using bravovan.CustomerArea.Response;

namespace bravovan.CustomerArea.Request
{
    public class SynchroRQ : CustomerAreaRQ<SynchroRP>
    {
        public String Kind { get; set; }
        public long CampaignId { get; set; }

        public SynchroRQ()
        {
        }

        protected override string Body()
        {

            // No session element is sent; the envelope carries only the escaped Kind and the
            // numeric CampaignId.
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
            <soapenv:Header/>
                <soapenv:Body>
                    <fid:SynchroRequest>
                        <fid:kind>{1}</fid:kind>        
                        <fid:campaignId>{2}</fid:campaignId>             
                    </fid:SynchroRequest>              
                </soapenv:Body>
            </soapenv:Envelope>", Settings.CUSTOMER_AREA_NS, System.Security.SecurityElement.Escape(Kind), CampaignId);
        }

        protected override SynchroRP HandleResonde(string responseString)
        {
            XDocument doc;
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CheckCharacters = false; // resolves replacement character

            using (var stringReader = new StringReader(responseString))
            {
                using (var xmlReader = XmlReader.Create(stringReader, settings))
                {
                    doc = XDocument.Load(xmlReader);
                }
            }

            String ns = "{" + Settings.CUSTOMER_AREA_NS + "}";
            // answerCode and session are read with .Value directly, without the null-conditional
            // used elsewhere. A missing element therefore throws NullReferenceException rather
            // than ArgumentNullException. The session text fills Session on the result.
            return doc.Descendants()
              .Where(x => x.Name.LocalName == "SynchroResponse")
               .Select(x => new SynchroRP
               {
                   AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                   Session = x.Element(ns + "session").Value
               }).First();
        }
    }
}
