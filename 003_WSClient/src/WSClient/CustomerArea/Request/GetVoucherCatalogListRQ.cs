/*
 * Builds the SOAP envelope for a voucher-catalog query and maps the service's XML reply into a
 * GetVoucherCatalogListRP. Body reads the public Pagination field, the filter properties and the
 * inherited Session, so callers set them before the envelope is built; optional values left unset
 * drop their elements. HandleResonde loads the reply leniently and finds the response element by
 * local name. It then builds an answer code plus a list of vouchers, each with prize catalog
 * entries that carry one prize, that prize's first category and its flags.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using Common;
using bravovan;
using bravovan.CustomerArea;
using bravovan.Model;
using WSClient.Model.Enum;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// The type argument matches the return type of the HandleResonde override, which is the object
    /// this request produces from the reply.
    /// </summary>
    public class GetVoucherCatalogListRQ : CustomerAreaRQ<GetVoucherCatalogListRP>
    {

        /// <summary>
        /// Public field rather than property; when null no pagination markup is added, otherwise
        /// its toXMLString output is inserted as the last child of the request element.
        /// </summary>
        public Pagination Pagination;

        /// <summary>
        /// Escaped with SecurityElement.Escape before insertion, so a filter like "a&amp;b" is sent
        /// as "a&amp;amp;b". Null omits the element, while an empty string still sends an empty
        /// filter element.
        /// </summary>
        public string Filter { get; set; }
        /// <summary>
        /// Nullable so that "not set" differs from zero: null drops the element, while Valid = 0
        /// sends &lt;fid:valid&gt;0&lt;/fid:valid&gt;.
        /// </summary>
        public int? Valid { get; set; }
        public string PrizeCode { get; set; }
        public long? PrizeId { get; set; }

        /// <summary>
        /// Parameterless so callers can fill the request with an object initializer.
        /// </summary>
        public GetVoucherCatalogListRQ() { }

        /// <summary>
        /// Fills a fixed template with String.Format. Each optional argument is either a complete
        /// element string or an empty string, so an absent value leaves only whitespace behind. The
        /// fid prefix is bound to Settings.CUSTOMER_AREA_NS, the same namespace HandleResonde reads
        /// back.
        /// </summary>
        protected override string Body()
        {
            return String.Format
               (@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:GetVoucherCatalogListRequest>
                             <fid:sessionID>{1}</fid:sessionID>
                             {2}
                             {3}                             
                             <!--<fid:prizeCode>{4}</fid:prizeCode>
                             <fid:prizeId>{5}</fid:prizeId>-->
                            {6}
                          </fid:GetVoucherCatalogListRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>",
                Settings.CUSTOMER_AREA_NS, Session,
                Filter != null ? "<fid:filter>" + SecurityElement.Escape(Filter) + "</fid:filter>" : "",
                Valid.HasValue ? String.Format("<fid:valid>{0}</fid:valid>", Valid.Value) : "",
                SecurityElement.Escape(PrizeCode), PrizeId, Pagination != null ? Pagination.toXMLString() : "");
        }
        /// <summary>
        /// Returns a fully built response or throws, never a partial one. A reply without a
        /// GetVoucherCatalogListResponse element makes First throw InvalidOperationException. A
        /// missing answerCode, voucher id or voucherCode, or a missing prize id, points,
        /// moneyValue, stock or maxToExchange, makes .Value dereference null.
        /// </summary>
        protected override GetVoucherCatalogListRP HandleResonde(string responseString)
        {
            XDocument xDoc;

            var xSettings = new XmlReaderSettings();
            // With character checking off, characters outside the XML character range do not make
            // the reader throw, so such replies still load.
            xSettings.CheckCharacters = false;

            using (StringReader sr = new StringReader(responseString))
            using (XmlReader xr = XmlReader.Create(sr, xSettings))
            {
                // Both readers are disposed once loading finishes; the XDocument keeps its own
                // in-memory tree.
                xDoc = XDocument.Load(xr);
            }

            // Braced namespace for expanded names such as "{ns}answerCode". Child elements in any
            // other namespace are not found and read as null. A missing expirationDate yields a
            // null ExpirationDate rather than an exception.
            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            // The response element is matched by local name only, but every field below it is
            // looked up in the customer-area namespace. Vouchers and prizeCatalogList entries are
            // gathered with Descendants, so their nesting depth does not matter. A catalog entry
            // without a direct prize child gets an empty Prize object, not null; otherwise only
            // its first prize is used.
            return xDoc.Descendants()
                .Where(x => x.Name.LocalName == "GetVoucherCatalogListResponse")
                .Select(x => new GetVoucherCatalogListRP()
                {
                    AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                    VoucherLists = x.Descendants(ns + "voucherList")
                                                 .Select(x1 => new VoucherList()
                                                 {
                                                     Id = long.Parse(x1.Element(ns + "id").Value),
                                                     VoucherCode = x1.Element(ns + "voucherCode").Value,
                                                     ExpirationDate = x1.Element(ns + "expirationDate") == null ? null: (DateTime?)Utilities.ParseDate(x1.Element(ns + "expirationDate")?.Value),
                                                     PrizeCatalogList = x1.Descendants(ns + "prizeCatalogList")
                                                                                     .Select(x2 => new VoucherList.PrizeCatalog()
                                                                                     {
                                                                                         Prize = x2.Element(ns + "prize") != null ? x2.Descendants(ns + "prize")
                                                                                             .Select(x3 => new VoucherList.Prize()
                                                                                             {
                                                                                                 Id = long.Parse(x3.Element(ns + "id").Value),
                                                                                                 Name = x3.Element(ns + "name")?.Value,
                                                                                                 Description = x3.Element(ns + "description")?.Value,
                                                                                                 Points = Utilities.ConvertDouble(x3.Element(ns + "points").Value),
                                                                                                 MoneyValue = Utilities.ConvertDouble(x3.Element(ns + "moneyValue").Value),
                                                                                                 Stock = int.Parse(x3.Element(ns + "stock").Value),
                                                                                                 MaxToExchange = int.Parse(x3.Element(ns + "maxToExchange").Value),
                                                                                                 PrizeCode = x3.Element(ns + "prizeCode")?.Value,
                                                                                                 Category = x3.Element(ns + "category") != null ? x3.Elements(ns + "category")
                                                                                                             .Select(x4 => new VoucherList.Category()
                                                                                                             {
                                                                                                                 Id = long.Parse(x4.Element(ns + "id").Value),
                                                                                                                 Description = x4.Element(ns + "description").Value,
                                                                                                             }).First() : null,
                                                                                                 Flags = x3.Elements(ns + "flags")
                                                                                                                        .Select(x4 => new VoucherList.Flag()
                                                                                                                        {
                                                                                                                            Enabled = x4.Element(ns + "enabled").Value == "true",
                                                                                                                            Seasonal = x4.Element(ns + "seasonal")?.Value == "true",
                                                                                                                            OutstandingPrize = x4.Element(ns + "outstandingPrize")?.Value == "true"
                                                                                                                        }).First(),
                                                                                                 PathImage = x3.Element(ns + "pathImage")?.Value,
                                                                                                 PathImageAbsolute = x3.Element(ns + "pathImageAbsolute")?.Value
                                                                                             }).First() : new VoucherList.Prize(),
                                                                                     }).ToList(),                                                 
                                                 }).ToList()
                }).First();
        }
    }

}
