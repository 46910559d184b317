/*
 * Sends a customer's wishlist, as a list of prizes, to the customer-area service and reads back
 * the answer code. Body writes a header with the session and customer id, then one prizes block
 * per entry, then the closing tags. HandleResonde parses the reply.
 */
using bravovan.CustomerArea.Response;
using bravovan.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace bravovan.CustomerArea.Request
{
    public class WishlistRQ : CustomerAreaRQ<WishlistRP>
    {
        public long CustomerId { get; set; }

        public WishlistRQ() { }

        /// <summary>
        /// Must be assigned before Body runs, because the foreach over it throws
        /// NullReferenceException when null. An empty list sends no prizes blocks.
        /// </summary>
        public List<Prize> prizes;

        protected override string Body()
        {
            String result = string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                            <soapenv:Header/>
                            <soapenv:Body>  
                                <fid:WishlistRequest>   
                                    <fid:session>{1}</fid:session>    
                                    <fid:customerId>{2}</fid:customerId>", Settings.CUSTOMER_AREA_NS,
                            Session,
                            CustomerId);

            foreach (Prize prize in prizes)
            {
                // Prize fields are written with their default ToString and are not escaped, unlike
                // the text values in the other requests.
                result += string.Format(@"<fid:prizes>        
                                        <fid:id>{0}</fid:id>         
                                        <fid:code>{1}</fid:code>          
                                        <fid:catalogId>{2}</fid:catalogId>
                                        <fid:status>{3}</fid:status>
                                    </fid:prizes>", prize.Id, prize.Code, prize.CatalogId, prize.Status);
            }

            result += @"</fid:WishlistRequest>             
                            </soapenv:Body>
                        </soapenv:Envelope>";

            return result;
        }

        protected override WishlistRP HandleResonde(string responseString)
        {
            // Parsed with XDocument.Parse and default settings, so character checking stays on
            // here. The sibling requests instead load through a reader with CheckCharacters off.
            XDocument doc = XDocument.Parse(responseString);

            String ns = "{" + Settings.CUSTOMER_AREA_NS + "}";
            return doc.Descendants().Where(x => x.Name.LocalName == "WishlistResponse")
                .Select(x => new WishlistRP
                {
                    AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),
                })
                .First();
        }
    }
}
