/*
 * Requests the category list from the terminal service and maps the reply into Category objects.
 * Body sends the session, plus the fragment from Pagination.toXMLString2 only when Pagination is
 * set. HandleResonde turns each category child of the response into an id, a name and one
 * CategoryFlags record.
 */
using bravovan;
using bravovan.Model;
using System;
using System.Linq;
using System.Xml.Linq;
using WSClient.Model;
using WSClient.Terminal.Response;

namespace WSClient.Terminal.Request
{
    public class GetCategoriesRQ : TerminalRQ<GetCategoriesRP>
    {
        public Pagination Pagination { get; set; }

        protected override string Body()
        {
            // The fid1 prefix for TERMINAL_AREA_NS2 is declared here next to fid. When Pagination
            // is null, nothing is written where its fragment would go.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.TERMINAL_AREA_NS}' xmlns:fid1='{Settings.TERMINAL_AREA_NS2}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetCategoriesRequest>
                                 <fid:sessionID>{System.Security.SecurityElement.Escape(SessionID)}</fid:sessionID>
                                 {(Pagination != null?Pagination.toXMLString2():"")}
                              </fid:GetCategoriesRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        protected override GetCategoriesRP HandleResonde(string responseString)
        {
            XDocument doc;
            String ns2;

            var setting = new System.Xml.XmlReaderSettings() { CheckCharacters = false };
            using (var stringReader = new System.IO.StringReader(responseString))
                using (var xmlReader = System.Xml.XmlReader.Create(stringReader, setting))
                    doc = XDocument.Load(xmlReader);

            ns2 = "{" + Settings.TERMINAL_AREA_NS2 + "}";

            // Only direct children named category count, so a response with none gives an empty
            // list. Their id, name and flag fields are looked up in TERMINAL_AREA_NS2. ns2 has the
            // form {namespace}, so adding a local name forms an expanded XName.
            return doc.Descendants().Where(x=>x.Name.LocalName == "GetCategoriesResponse").Select(x=> new GetCategoriesRP()
            {
                CategoryList = x.Elements().Where(x1 => x1.Name.LocalName == "category").Select(x1 => new Category()
                {
                    Id = int.Parse(x1.Element(ns2+"id").Value),
                    Name = x1.Element(ns2 + "name").Value,
                    Flags = x1.Descendants().Where(x2 => x2.Name.LocalName == "flags").Select(x2 => new CategoryFlags()
                    {
                        Flags = Int64.Parse(x2.Element(ns2 + "flags").Value),
                        SellerCategory = x2.Element(ns2 + "sellerCategory").Value == "true",
                        DealerCategory = x2.Element(ns2 + "dealerCategory").Value == "true"
                    }).First()
                }).ToList()
            }).First();
               
        }
    }
}
