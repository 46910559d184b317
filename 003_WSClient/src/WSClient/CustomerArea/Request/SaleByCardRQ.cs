/*
 * Builds a SOAP SaleByCardRequest carrying card, mobile, email and identity-card fields, optional
 * credit and point discharges, a money total, ticket, voucher and foreign IDs, a product list and
 * notes. It parses the reply's answer code into a SaleByCardRP. Body formats the header fields,
 * appends one productList element per product, then appends notes and the closing tags.
 * HandleResonde loads the reply and reads answerCode from the SaleByCardResponse element.
 */
using bravovan.CustomerArea;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;

namespace WSClient.CustomerArea.Request
{
    public class SaleByCardRQ : CustomerAreaRQ<SaleByCardRP>
    {
        public SaleByCardRQ() : base()
        { }

        /// <summary>
        /// Card, Mobile and Email are always sent as elements. A null value gives an empty element,
        /// because XmlText returns null and string.Format renders null as nothing.
        /// </summary>
        public string Card { get; set; }

        public string Mobile { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// Also always sent, through an explicit empty-string branch when null.
        /// </summary>
        public string IdentityCard { get; set; }

        public double? DischargedCredits { get; set; }

        /// <summary>
        /// DischargedPoints, TicketID, VoucherID, OperatorForeignId and ForeignId become empty
        /// elements when null and use default ToString otherwise.
        /// </summary>
        public int? DischargedPoints { get; set; }

        public double? TotalMoney { get; set; }

        public long? TicketID { get; set; }

        public long? VoucherID { get; set; }

        /// <summary>
        /// Passed to string.Format as a nullable, so a null NodeId also prints as an empty nodeId
        /// element.
        /// </summary>
        public long? NodeId { get; set; }

        /// <summary>
        /// Written as foreignID, after operatorForeignId and before the product list.
        /// </summary>
        public long? ForeignId { get; set; }

        public string Notes { get; set; }

        public int? OperatorForeignId { get; set; }

        /// <summary>
        /// Body enumerates ProductList without a check, so it must be non-null. An empty list
        /// simply sends no productList element.
        /// </summary>
        public List<Model.SaleProduct> ProductList { get; set; }

        /// <summary>
        /// Escapes through ToString and SecurityElement.Escape, so "a&lt;b" becomes "a&amp;lt;b";
        /// null stays null.
        /// </summary>
        private static string XmlText(object value)
        {
            return value == null ? null : SecurityElement.Escape(value.ToString());
        }

        /// <summary>
        /// The body is built in three stages. string.Format leaves SaleByCardRequest open after
        /// foreignID, the loop appends the products, and the last append adds notes and closes
        /// every open element. The paymentMethod block is an XML comment inside the literal, so it
        /// goes out as a comment and adds no element.
        /// </summary>
        protected override string Body()
        {
            // DischargedCredits is written with the invariant culture, whatever the device locale.
            // TotalMoney uses "0.000" with the invariant culture: for example,
            // 1234.5 becomes "1234.500", and a null value becomes an empty string.
            var strXml = string.Format(
                              @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:SaleByCardRequest>
                             <fid:sessionID>{1}</fid:sessionID>
                             <fid:card>{2}</fid:card>
                             <fid:mobile>{3}</fid:mobile>
                             <fid:email>{4}</fid:email>
                             <fid:identityCard>{5}</fid:identityCard>
                             <fid:nodeId>{6}</fid:nodeId>
                             <fid:dischargedCredits>{7}</fid:dischargedCredits>
                             <fid:dischargedPoints>{8}</fid:dischargedPoints>
                             <fid:totalMoney>{9}</fid:totalMoney>
                             <fid:ticketID>{10}</fid:ticketID>
                             <fid:voucherID>{11}</fid:voucherID>
                             <fid:operatorForeignId>{12}</fid:operatorForeignId>
                             
                             <!--<fid:paymentMethod>
                                <fid:id>?</fid:id>
                                <fid:foreignId>?</fid:foreignId>
                                <fid:code>?</fid:code>
                                <fid:money>?</fid:money>
                             </fid:paymentMethod>-->

                             <fid:foreignID>{13}</fid:foreignID>",
                             bravovan.Settings.CUSTOMER_AREA_NS,
                             this.Session,
                             XmlText(this.Card),
                             XmlText(this.Mobile),
                             XmlText(this.Email),
                             this.IdentityCard != null ? XmlText(this.IdentityCard) : "",
                             this.NodeId,
                             this.DischargedCredits != null ? this.DischargedCredits.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "",
                             this.DischargedPoints != null ? this.DischargedPoints.Value.ToString() : "",
                             string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", this.TotalMoney),
                             this.TicketID != null ? this.TicketID.Value.ToString() : "",
                             this.VoucherID != null ? this.VoucherID.Value.ToString() : "",
                             this.OperatorForeignId != null ? this.OperatorForeignId.Value.ToString() : "",
                             this.ForeignId != null ? this.ForeignId.Value.ToString() : ""
                            );

            // Products are written in list order, each after foreignID and before notes.
            foreach (WSClient.Model.SaleProduct p in this.ProductList)
            {
                // Price and Amount use "0.000" with the invariant culture, so a price of 2.5 gives
                // "2.500". Code is escaped, and a null SaleTicketId gives an empty saleTicketId
                // element. This segment is concatenated rather than formatted, so braces in a
                // product code cause no FormatException.
                strXml += @"<fid:productList>
                                <fid:code>" + XmlText(p.Code) + @"</fid:code>
                                <fid:price>" + string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", p.Price) + @"</fid:price>
                                <fid:amount>" + string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", p.Amount) + @"</fid:amount>
                                <fid:saleTicketId>" + (p.SaleTicketId != null ? string.Format("{0}", p.SaleTicketId.Value) : "") + @"</fid:saleTicketId>
                             </fid:productList>";
            }

            // Concatenating XmlText(null) adds nothing, so a null Notes still sends an empty notes
            // element; the rest closes the request, Body and Envelope.
            strXml += @"<fid:notes>" + XmlText(this.Notes) + @"</fid:notes>
                          </fid:SaleByCardRequest>
                       </soapenv:Body>
                   </soapenv:Envelope>";

            return strXml;
        }

        /// <summary>
        /// Returns an RP whose AnswerCode comes from the first SaleByCardResponse element in the
        /// reply.
        /// </summary>
        protected override SaleByCardRP HandleResonde(string responseString)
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
            // InvalidOperationException when no SaleByCardResponse exists.
            return (from x in xDoc.Descendants()
                    where x.Name.LocalName == "SaleByCardResponse"
                    select new SaleByCardRP
                    {
                        // A missing answerCode in the customer-area namespace makes ?.Value null,
                        // and int.Parse then throws ArgumentNullException.
                        AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),
                    }).First();
        }
    }
}
