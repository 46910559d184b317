/*
 * Requests a list of shops for the session, with optional paging, and maps the reply into a
 * GetShopsBySellerDealerRP. Body writes the session and paging into the envelope. HandleResonde
 * loads the reply with character checking off and finds GetShopsBySellerDealerResponse by local
 * name. It then turns each shops child into a Shop carrying its behaviour flags.
 */
using bravovan;
using bravovan.CustomerArea;
using bravovan.Extensions;
using bravovan.Model;
using System.IO;
using System.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using System.Xml;
using System.Xml.Linq;

namespace WSClient.CustomerArea.Request
{
    public class GetShopsBySellerDealerRQ : CustomerAreaRQ<GetShopsBySellerDealerRP>
    {
        public Pagination Pagination { get; set; }
        
        /// <summary>
        /// Only sessionID is always present; a null Pagination adds nothing to the request.
        /// </summary>
        protected override string Body()
        {
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.CUSTOMER_AREA_NS + @"'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:GetShopsBySellerDealerRequest>
                             <fid:sessionID>" + Session + @"</fid:sessionID>
                             " + (Pagination != null ? Pagination.toXMLString() : "") + @" 
                          </fid:GetShopsBySellerDealerRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
        }

        protected override GetShopsBySellerDealerRP HandleResonde(string responseString)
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

            // Here shops and behaviorFlags are matched by namespaced name, not local name, so
            // children in another namespace are skipped. Id and name are required, while
            // description may be null. BehaviorFlags uses FirstOrDefault, so a shop without that
            // element gets null instead of an exception. Its two flags are true only for the exact
            // text "true".
            return xdoc.Descendants().Where(x => x.Name.LocalName == "GetShopsBySellerDealerResponse")
                .Select(x => new GetShopsBySellerDealerRP()
                {
                    AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                    Shops = x.Elements(ns + "shops").Select(x1 => new Shop()
                    {
                        Id = long.Parse(x1.Element(ns + "id").Value),
                        Name = x1.Element(ns + "name").Value,
                        Description = x1.Element(ns + "description")?.Value,
                        BehaviorFlags = x1.Elements(ns + "behaviorFlags").Select(x2 => new BehaviorFlags()
                        {
                            IsEnabled = x2.Element(ns + "isEnabled").Value == "true",
                            Visible = x2.Element(ns + "visible").Value == "true"

                        }).FirstOrDefault()

                    }).ToList()

                }).First();        
        }
    }
}
