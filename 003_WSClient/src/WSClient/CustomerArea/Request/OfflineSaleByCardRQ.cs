/*
 * Builds the SOAP request that records an offline sale against a card, and reads back the answer
 * code and the charged points. Body writes the header fields first, then one productList element
 * per product, then the local time and notes. That order is fixed, since only the last segment
 * closes the envelope. Numbers are formatted per field: discharged credits use the invariant
 * culture, while total money and product prices use the es-MX culture with three decimals.
 * HandleResonde parses the reply and maps the first OfflineSaleByCardResponse element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using bravovan;
using bravovan.CustomerArea;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using static Common.Utilities;

namespace WSClient.CustomerArea.Request
{
    public class OfflineSaleByCardRQ : CustomerAreaRQ<OfflineSaleByCardRP>
    {
        public String Card { get; set; }
        public String Mobile { get; set; }
        public String Email { get; set; }
        public String IdentityCard { get; set; }
        public double? DischargedCredits { get; set; }
        public int? DischargedPoints { get; set; }
        public double? TotalMoney { get; set; }
        public String TicketID { get; set; }
        public Int64? VoucherID { get; set; }
        /// <summary>
        /// Always written into nodeId; a null value gives an empty element rather than leaving it
        /// out.
        /// </summary>
        public Int64? NodeId { get; set; }
        public Int64? ForeignId { get; set; }
        public string Notes { get; set; }
        public Int32? OperatorForeignId { get; set; }
        public DateTime? LocalTime { get; set; }
        public List<SaleProduct> ProductList { get; set; }

        public OfflineSaleByCardRQ()
        {

        }

        protected override string Body()
        {

            // Card, nodeId and foreignID are always present, while mobile, email, identity card,
            // credits, points, total money and ticket id appear only when set. DischargedCredits
            // uses the invariant culture, so 12.5 becomes "12.5". TotalMoney uses "#0.000", which
            // forces three decimals and at least one integer digit: 12.5 becomes "12.500" and 0.25
            // becomes "0.250". A null ForeignId leaves foreignID empty.
            var body = String.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:OfflineSaleByCardRequest>
                                 <fid:sessionID>{1}</fid:sessionID>
                             <fid:card>{2}</fid:card>
                             {3}
                             {4}
                             {5}
                             <fid:nodeId>{6}</fid:nodeId>
                             {7}
                             {8}
                             {9}
                             
                             {10}
                             <!--<fid:voucherID>{11}</fid:voucherID>-->
                             <!--<fid:operatorForeignId>{12}</fid:operatorForeignId>-->
                                 
                                 <!--<fid:paymentMethod>
                                    <fid:id>?</fid:id>
                                    <fid:foreignId>?</fid:foreignId>
                                    <fid:code>?</fid:code>
                                    <fid:money>?</fid:money>
                                 </fid:paymentMethod>-->

                                 <fid:foreignID>{13}</fid:foreignID>", Settings.CUSTOMER_AREA_NS, Session, EscapeXml(Card), Mobile != null ? "<fid:mobile>" + EscapeXml(Mobile) + "</fid:mobile>" : "", Email != null ? "<fid:email>" + EscapeXml(Email) + "</fid:email>" : "", IdentityCard != null ? "<fid:identityCard>" + EscapeXml(IdentityCard) + "</fid:identityCard>" : "", NodeId, DischargedCredits.HasValue ? String.Format(CultureInfo.InvariantCulture, "<fid:dischargedCredits>{0}</fid:dischargedCredits>", DischargedCredits.Value) : "", DischargedPoints.HasValue ? "<fid:dischargedPoints>" + DischargedPoints.Value + "</fid:dischargedPoints>" : "", TotalMoney.HasValue ? "<fid:totalMoney>" + String.Format(new CultureInfo("es-MX"), "{0:#0.000}", TotalMoney) + "</fid:totalMoney>" : "", TicketID != null ? "<fid:ticketID>" + EscapeXml(TicketID) + "</fid:ticketID>" : "", VoucherID.HasValue ? "" + VoucherID.Value + "" : "", OperatorForeignId.HasValue ? "" + OperatorForeignId.Value + "" : "", ForeignId.HasValue ? "" + ForeignId.Value + "" : "");

            // ProductList must be non-null, or the foreach throws. Price uses the same
            // three-decimal es-MX format as TotalMoney. Amount uses "#", which drops any fraction
            // by rounding (2.6 becomes "3") and writes nothing for 0. A null SaleTicketId leaves
            // saleTicketId empty.
            foreach (SaleProduct product in ProductList)
            {

                body = body + String.Format(@"<fid:productList>
                                                    <fid:code>{0}</fid:code>
                                                    <fid:price>{1}</fid:price>
                                                    <fid:amount>{2}</fid:amount>
                                                    <fid:saleTicketId>{3}</fid:saleTicketId>
                                                 </fid:productList>", EscapeXml(product.Code), String.Format(new CultureInfo("es-MX"), "{0:#0.000}", product.Price), String.Format(new CultureInfo("es-MX"), "{0:#}", product.Amount), product.SaleTicketId.HasValue ? String.Format("{0}", product.SaleTicketId.Value) : "");

            }



            // LocalTime is written with a 24-hour clock, without offset or fractional seconds, and
            // a null value leaves localTime empty. A null Notes gives an empty notes element.
            body = body + String.Format(@"<fid:localTime>{0}</fid:localTime>
                                 <fid:notes>{1}</fid:notes>
                                 </fid:OfflineSaleByCardRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>", LocalTime.HasValue ? LocalTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss") : "", EscapeXml(Notes));

            return body;
        }

        /// <summary>
        /// The response is matched by local name, while its children are read in CUSTOMER_AREA_NS.
        /// First throws when no OfflineSaleByCardResponse exists, and int.Parse throws when
        /// answerCode is missing or not numeric.
        /// </summary>
        protected override OfflineSaleByCardRP HandleResonde(string responseString)
        {
            XDocument xmlDoc;
            XmlReaderSettings settings = new System.Xml.XmlReaderSettings()
            {
                CheckCharacters = false
            };

            using (StringReader textReader = new StringReader(responseString))
            {
                using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
                {
                    xmlDoc = XDocument.Load(xmlReader);
                }
            }

            var ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            return (from response in xmlDoc.Descendants().Where(x => x.Name.LocalName == "OfflineSaleByCardResponse")
                    select new OfflineSaleByCardRP()
                    {
                        // A reply lacking customer/pointsCharged or movement/chargedPoints, as a
                        // failure's can, reads 0 there.
                        AnswerCode = int.Parse(response.Element(ns + "answerCode")?.Value),
                        Customer_PointsCharged = ConvertDouble(response.Element(ns + "customer")?.Element(ns + "pointsCharged")?.Value),
                        Movement_ChargedPoints = ConvertDouble(response.Element(ns + "movement")?.Element(ns + "chargedPoints")?.Value)
                    })?.First();
        }

        /// <summary>
        /// Returns null for null. Anything else is converted with ToString and has &lt;, &gt;,
        /// &amp;, " and ' replaced by entity references.
        /// </summary>
        private static string EscapeXml(object value)
        {
            return value == null ? null : SecurityElement.Escape(value.ToString());
        }
    }
}
