/*
 * Fetches the promotions for a session filtered by a numeric status and maps them into a
 * GetPromotionsOfTargetRP. Body formats the namespace, session and status into a fixed envelope.
 * HandleResonde loads the reply with character checking off and picks
 * GetPromotionsOfTargetResponse by local name. It then builds one Promotion per direct promotions
 * child.
 */
using bravovan;
using bravovan.CustomerArea;
using bravovan.Extensions;
using System.IO;
using System.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using System.Xml;
using System.Xml.Linq;

namespace WSClient.CustomerArea.Request
{
    public class GetPromotionsOfTargetRQ : CustomerAreaRQ<GetPromotionsOfTargetRP>
    {
        /// <summary>
        /// Always sent as the status element; an unset property sends 0.
        /// </summary>
        public int Status { get; set; }
        
        protected override string Body()
        {
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:GetPromotionsOfTargetRequest>
                             <fid:session>{1}</fid:session>
                             <fid:status>{2}</fid:status>
                          </fid:GetPromotionsOfTargetRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>",
                                    Settings.CUSTOMER_AREA_NS,
                                    Session,
                                    Status);
        }
        protected override GetPromotionsOfTargetRP HandleResonde(string responseString)
        {
            XDocument xdoc;
            XmlReaderSettings xws = new XmlReaderSettings
            {
                CheckCharacters = false
            };
            using (TextReader tr = new StringReader(responseString))
                using (XmlReader xr = XmlReader.Create(tr, xws))
                xdoc = XDocument.Load(xr);


            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            // First throws if the response element is missing. Id and description are required and
            // throw when absent, while summaryText, fullText and urlImage become null. A response
            // with no promotions children gives an empty list rather than null.
            return xdoc.Descendants().Where(x => x.Name.LocalName == "GetPromotionsOfTargetResponse")
                .Select(x => new GetPromotionsOfTargetRP()
                {
                    AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                    Promotions = x.Elements().Where(x1 => x1.Name.LocalName == "promotions").Select(x1 => new Promotion()
                    {
                        Id = long.Parse(x1.Element(ns + "id").Value),
                        Description = x1.Element(ns + "description").Value,
                        SummaryText = x1.Element(ns + "summaryText")?.Value,
                        FullText = x1.Element(ns + "fullText")?.Value,
                        UrlImage = x1.Element(ns + "urlImage")?.Value
                        

                    }).ToList()

                }).First();
        }
    }
}
