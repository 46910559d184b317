/*
 * Builds the SOAP envelope for a GetBadgesRequest from the session, ciclo and optional pagination,
 * and maps the GetBadgesResponse into a GetBadgesRP holding a list of badges. The reply is loaded
 * without character checking, and children are read through names qualified with the customer-area
 * namespace. A missing required element makes parsing throw.
 */
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using Common;
using bravovan;
using bravovan.CustomerArea;
using bravovan.Model;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    public class GetBadgesRQ : CustomerAreaRQ<GetBadgesRP>
    {
        public bool? OnlyWinByCustomer { get; set; }
        /// <summary>
        /// When null, no pagination markup is sent; otherwise the text from toXMLString is inserted
        /// as it is, without escaping.
        /// </summary>
        public Pagination Pagination { get; set; }
        /// <summary>
        /// Escaped with SecurityElement.Escape before sending, so a null value yields an empty
        /// ciclo element.
        /// </summary>
        public string Ciclo { get; set; }

        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetBadgesRequest>
                                 <fid:sessionID>{Session}</fid:sessionID>
                                 <!--<fid:name>?</fid:name>-->
                                 <!--<fid:onlyWinByCustomer>{(OnlyWinByCustomer.HasValue ? (object)(OnlyWinByCustomer.Value ? 1 : 0) : "")}</fid:onlyWinByCustomer>
                                <fid:periodId></fid:periodId>
                                <fid:periodForeignId></fid:periodForeignId>-->
                                <fid:ciclo>{SecurityElement.Escape(Ciclo)}</fid:ciclo>
                                 {(Pagination != null ? Pagination.toXMLString() : "")}
                              </fid:GetBadgesRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        protected override GetBadgesRP HandleResonde(string responseString)
        {
            XDocument responseXml;
            var settings = new XmlReaderSettings { CheckCharacters = false };
            using (var sr = new StringReader(responseString))
                using (var xmlReader = XmlReader.Create(sr, settings))
                {
                    responseXml = XDocument.Load(xmlReader);
                }

            // The brace form lets the string convert to a namespaced XName, so the badge lookups
            // below ignore elements in other namespaces.
            var ns = "{" + Settings.CUSTOMER_AREA_NS + "}";
            // First() throws if the reply has no GetBadgesResponse element. Every badges
            // descendant becomes one Badge, and the list is empty when none exist. Each badge must
            // contain flags and categoryBadge, because their First() throws otherwise.
            // WinByCustomer and Enabled are true only for the exact text "true".
            return responseXml.Descendants().Where(x => x.Name.LocalName == "GetBadgesResponse").Select(x =>
                new GetBadgesRP
                {
                    AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                    Badges = x.Descendants(ns + "badges").Select(x1 => new Badge
                    {
                        Id = long.Parse(x1.Element(ns + "ID").Value),
                        Name = x1.Element(ns + "name").Value,
                        Points = x1.Element(ns + "points").Value.ConvertDouble(),
                        PointsStatus = x1.Element(ns + "pointsStatus").Value.ConvertDouble(),
                        WinByCustomer = x1.Element(ns + "winByCustomer").Value == "true",
                        Flags = x1.Descendants(ns + "flags").Select(x2 => new BadgeFlags
                        {
                            Enabled = x2.Element(ns + "enabled").Value == "true"
                        }).First(),
                        CategoryBadge = x1.Descendants(ns + "categoryBadge").Select(x2 => new CategoryBadge
                        {
                            Id = long.Parse(x2.Element(ns + "ID").Value),
                            Name = x2.Element(ns + "name")?.Value,
                            CampaignID = x2.Element(ns + "campaignID")?.Value
                        }).First()

                    }).ToList(),
                }).First();
        }
    }
}
