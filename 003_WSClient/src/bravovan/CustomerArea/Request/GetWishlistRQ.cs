/*
 * Builds the SOAP request for the customer's wishlist and maps the reply into a GetWishlistRP. The
 * result holds the answer code, the listed prizes and the reply's pagination data. Body writes the
 * envelope with the inherited Session and an optional Pagination fragment. HandleResonde parses
 * the reply text and reads it through LINQ to XML.
 */
using bravovan.CustomerArea.Response;
using bravovan.Model;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using WSClient.Model;

namespace bravovan.CustomerArea.Request
{
    public class GetWishlistRQ : CustomerAreaRQ<GetWishlistRP>
    {
        /// <summary>
        /// A public field rather than a property; when null, the pagination fragment is left out of
        /// the request.
        /// </summary>
        public Pagination Pagination;

        public GetWishlistRQ() { }

        protected override string Body()
        {
            return
                $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/> 
                        <soapenv:Body>  
                            <fid:GetWishlistRequest>   
                                <fid:session>{Session}</fid:session>
                                {(Pagination != null ? Pagination.toXMLString() : "")}
                            </fid:GetWishlistRequest>                  
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }
        /// <summary>
        /// The prize fields id, code, catalogId, name, points and moneyValue are required, and a
        /// missing one makes .Value throw. Pagination is searched anywhere below the response
        /// element. When none exists, FirstOrDefault leaves Pagination null; a found one needs all
        /// five counters to be present.
        /// </summary>
        protected override GetWishlistRP HandleResonde(string responseString)
        {
            // XDocument.Parse uses default reader settings, so character checking stays on and
            // characters that strict checking rejects raise an XmlException.
            XDocument xwsdl = XDocument.Parse(responseString);
            // ns is "{namespace}", so ns + "id" names the id element in the customer-area
            // namespace.
            var ns = $"{{{Settings.CUSTOMER_AREA_NS}}}";

            // GetWishlistResponse and its prizes children are matched by local name in any
            // namespace, but the fields inside each prize are read only in the customer-area
            // namespace. First throws if no response element exists.
            return xwsdl.Descendants()
                   .Where(x => x.Name.LocalName == "GetWishlistResponse")
                   .Select(x => new GetWishlistRP
                   {
                       AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                       PrizeList = x.Elements().Where(x1 => x1.Name.LocalName == "prizes")
                       .Select(x1 => new PrizeWishList
                       {
                           Id = int.Parse(x1.Element(ns + "id").Value),
                           Code = x1.Element(ns + "code").Value,
                           CatalogId = long.Parse(x1.Element(ns + "catalogId").Value),
                           Name = x1.Element(ns + "name").Value,
                           Description = x1.Element(ns + "description")?.Value,
                           PathImage = x1.Element(ns + "pathImage")?.Value,
                           Points = Common.Utilities.ConvertDouble(x1.Element(ns + "points").Value),
                           MoneyValue = Common.Utilities.ConvertDouble(x1.Element(ns + "moneyValue").Value)
                       }).ToList(),
                       Pagination = x.Descendants()
                        .Where(x1 => x1.Name.LocalName == "pagination")
                        .Select(x1 => new Pagination
					   {
                           InitLimit = int.Parse(x1.Element(ns + "InitLimit").Value),
                           RowCount = int.Parse(x1.Element(ns + "rowCount").Value),
                           RecordsTotal = int.Parse(x1.Element(ns + "recordsTotal").Value),
                           ActualPage = int.Parse(x1.Element(ns + "actualPage").Value),
                           TotalPages = int.Parse(x1.Element(ns + "totalPages").Value),
					   }).FirstOrDefault()
                   }).First();
        }
    }
}
