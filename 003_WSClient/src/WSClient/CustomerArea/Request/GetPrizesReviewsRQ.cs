/*
 * Asks the service for the reviews of one prize and returns them as a GetPrizesReviewsRP. Body
 * fills a fixed template with string.Format. HandleResonde parses the reply with character
 * checking off and finds GetPrizesReviewsResponse by local name. It then maps each direct
 * prizesReviews child to a PrizeReview.
 */
using Common;
using bravovan;
using bravovan.CustomerArea;
using bravovan.Model;
using System.IO;
using System.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using System.Xml;
using System.Xml.Linq;

namespace WSClient.CustomerArea.Request
{
    public class GetPrizesReviewsRQ : CustomerAreaRQ<GetPrizesReviewsRP>
    {
        /// <summary>
        /// PrizeId is not nullable, so it is always sent; an unset value goes out as 0.
        /// </summary>
        public long PrizeId { get; set; }
        public string PrizeCode { get; set; }
        public long? CatalogId { get; set; }
        public int? KindFilter { get; set; }
        public Pagination Pagination { get; set; }
        
        /// <summary>
        /// Every element is always written here, and the session goes in a session element rather
        /// than sessionID. string.Format renders null as empty text, so a null CatalogId or
        /// KindFilter yields an empty element. SecurityElement.Escape returns null for a null
        /// PrizeCode, which likewise leaves prizeCode empty. Placeholder {6} takes the optional
        /// paging XML or nothing.
        /// </summary>
        protected override string Body()
        {
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:GetPrizesReviewsRequest>
                             <fid:session>{1}</fid:session>
                             <fid:prizeId>{2}</fid:prizeId>
                             <fid:prizeCode>{3}</fid:prizeCode>
                             <fid:catalogId>{4}</fid:catalogId>
                             <fid:kindFilter>{5}</fid:kindFilter>
                             {6}
                          </fid:GetPrizesReviewsRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>",
                                    Settings.CUSTOMER_AREA_NS,
                                    Session,
                                    PrizeId,
                                    System.Security.SecurityElement.Escape(PrizeCode),
                                    CatalogId,
                                    KindFilter,
                                    Pagination != null ? Pagination.toXMLString() : "");
        }
        protected override GetPrizesReviewsRP HandleResonde(string responseString)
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

            // All review fields are required and throw when absent. Qualification is parsed as a
            // short, so a value above 32767 throws OverflowException. OwnReview is true only for
            // the exact text "true". A response with no prizesReviews children gives an empty
            // list.
            return xdoc.Descendants().Where(x => x.Name.LocalName == "GetPrizesReviewsResponse")
                .Select(x => new GetPrizesReviewsRP()
                {
                    AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                    PrizesReviews = x.Elements().Where(x1 => x1.Name.LocalName == "prizesReviews").Select(x1 => new PrizeReview()
                    {
                        Id = long.Parse(x1.Element(ns + "id").Value),
                        DateReviewComplete = Common.Utilities.ParseDate( x1.Element(ns + "dateReviewComplete").Value),
                        PrizeId = long.Parse(x1.Element(ns + "prizeId").Value),
                        Review = x1.Element(ns + "review").Value,
                        Qualification = short.Parse(x1.Element(ns + "qualification").Value),
                        OwnReview = (x1.Element(ns + "ownReview").Value == "true")
                        

                    }).ToList()

                }).First();
        }
    }
}
