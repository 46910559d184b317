/*
 * Builds a SOAP WriteReviewPrizesRequest for one movement, holding one prizesReviews element per
 * ReviewPrize, and reads the reply's answer code into a WriteReviewPrizesRP. Body opens the
 * envelope with the session and movementId, appends each review, then closes the envelope.
 * HandleResonde loads the reply and reads answerCode from the WriteReviewPrizesResponse element.
 */
using bravovan.CustomerArea;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    public class WriteReviewPrizesRQ : CustomerAreaRQ<WriteReviewPrizesRP>
    {
        public long MovementId { get; set; }

        /// <summary>
        /// Body enumerates PrizeList without a check, so it must be non-null. An empty list sends
        /// only session and movementId.
        /// </summary>
        public List<ReviewPrize> PrizeList;

        public WriteReviewPrizesRQ() : base()
        {

        }

        /// <summary>
        /// Escapes through ToString and SecurityElement.Escape, so "5 &lt; 6" becomes "5 &amp;lt;
        /// 6"; null stays null.
        /// </summary>
        private static string XmlText(object value)
        {
            return value == null ? null : SecurityElement.Escape(value.ToString());
        }

        protected override string Body()
        {
            // The format leaves WriteReviewPrizesRequest, Body and Envelope open. The loop and the
            // final append must follow in that order for the document to be well formed.
            string g = string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                            <soapenv:Header/>
                            <soapenv:Body>  
                                <fid:WriteReviewPrizesRequest>   
                                    <fid:session>{1}</fid:session>    
                                    <fid:movementId>{2}</fid:movementId>", bravovan.Settings.CUSTOMER_AREA_NS, Session, MovementId);
            
            foreach(ReviewPrize reviewPrize in PrizeList)
            {
                // PrizeCode and Review are escaped, while the IDs and StarRate use default
                // formatting and DateWriteReview goes through Common.Utilities.DateFormat. Braces
                // in a review cause no FormatException because the review is a format argument,
                // not part of the format string.
                g += string.Format(@"<fid:prizesReviews>        
                                        <fid:prizeId>{0}</fid:prizeId>         
                                        <fid:catalogId>{1}</fid:catalogId>
                                        <fid:prizeCode>{2}</fid:prizeCode>
                                        <fid:review>{3}</fid:review>
                                        <fid:starRate>{4}</fid:starRate>
                                        <fid:dateWriteReview>{5}</fid:dateWriteReview>
                                    </fid:prizesReviews>",
                                    reviewPrize.PrizeId, reviewPrize.CatalogId, XmlText(reviewPrize.PrizeCode), XmlText(reviewPrize.Review), reviewPrize.StarRate, global::Common.Utilities.DateFormat(reviewPrize.DateWriteReview));
            }

            // Closes the three elements left open by the first format.
            g += @"</fid:WriteReviewPrizesRequest>             
                            </soapenv:Body>
                            </soapenv:Envelope>";

            return g;
            
        }

        protected override WriteReviewPrizesRP HandleResonde(string responseString)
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

            string ns = "{" + bravovan.Settings.CUSTOMER_AREA_NS + "}";

            // Matching is by local name in any namespace, and First throws
            // InvalidOperationException when no WriteReviewPrizesResponse exists.
            return (from x in xDoc.Descendants()
                    where x.Name.LocalName == "WriteReviewPrizesResponse"
                    select new WriteReviewPrizesRP
                    {
                        // A missing answerCode makes ?.Value null, and int.Parse then throws
                        // ArgumentNullException.
                        AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),
                    }).First();
        }
    }
}
