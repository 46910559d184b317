/*
 * Builds a SOAP request for the prizes available to a session and turns the reply XML into a
 * GetPrizesByCustomerRP. Body writes the envelope and adds each optional filter element only when
 * its property is set. HandleResonde loads the reply with character checking off and finds the
 * GetPrizesByCustomerResponse element by local name. It then maps each prize with its category,
 * flags, images, promotion and the paging block. Required elements are read through direct .Value
 * and parse calls, so a missing or malformed one throws; optional text elements become null.
 */
using Common;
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
    /// <summary>
    /// Request for the prizes available to a customer session; every filter property, Pagination
    /// included, is optional and is left out of the envelope when null.
    /// </summary>
    public class GetPrizesByCustomerRQ : CustomerAreaRQ<GetPrizesByCustomerRP>
    {
        /// <summary>
        /// A null value omits the element entirely rather than sending an empty one; for example
        /// CatalogId = 7 adds &lt;fid:catalogId&gt;7&lt;/fid:catalogId&gt;, while null adds
        /// nothing.
        /// </summary>
        public long? CatalogId { get; set; }
        public long? PrizeID { get; set; }
        public long? CategoryId { get; set; }
        public bool? PrizeEnabled { get; set; }
        /// <summary>
        /// The only free-text filter; it is passed through SecurityElement.Escape so characters
        /// such as &amp; and &lt; become entities and cannot break the envelope markup.
        /// </summary>
        public string PrizeCode { get; set; }
        public bool? UseBalanceCustomer { get; set; }
        /// <summary>
        /// When set, its toXMLString output is spliced in unchanged after all the other filters.
        /// </summary>
        public Pagination Pagination { get; set; }
        public bool? OnlyOutstandingPrize { get; set; }
        /// <summary>
        /// Concatenates the envelope, binding the namespace from Settings.CUSTOMER_AREA_NS to the
        /// fid prefix. Element order follows the concatenation, not the property order, so
        /// onlyOutstandingPrize always precedes useBalanceCustomer.
        /// </summary>
        protected override string Body()
        {
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.CUSTOMER_AREA_NS + @"'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetPrizesByCustomerRequest>
                                 <fid:sessionID>" + Session + @"</fid:sessionID>
                                 " + (CatalogId.HasValue ? string.Format("<fid:catalogId>{0}</fid:catalogId>", CatalogId.Value) : "") + @"
                                 " + (PrizeID.HasValue ? string.Format("<fid:prizeID>{0}</fid:prizeID>", PrizeID.Value) : "") + @"
                                 " + (CategoryId.HasValue ? string.Format("<fid:categoryId>{0}</fid:categoryId>", CategoryId.Value) : "") + @"
                                 " + (PrizeEnabled.HasValue ? string.Format("<fid:prizeEnabled>{0}</fid:prizeEnabled>", PrizeEnabled.Value.ToLowerString()) : "") + @"
                                 " + (PrizeCode != null ? "<fid:prizeCode>" + System.Security.SecurityElement.Escape(PrizeCode) + "</fid:prizeCode>" : "") + @"
                                 " + (OnlyOutstandingPrize != null ? "<fid:onlyOutstandingPrize>" + OnlyOutstandingPrize.Value.ToLowerString() + "</fid:onlyOutstandingPrize>" : "") + @"
                                 " + (UseBalanceCustomer.HasValue ? string.Format("<fid:useBalanceCustomer>{0}</fid:useBalanceCustomer>", UseBalanceCustomer.Value.ToLowerString()) : "") + @"
                                 " + (Pagination != null ? Pagination.toXMLString() : "") + @"
                              </fid:GetPrizesByCustomerRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        /// <summary>
        /// Parses the raw response text. A missing required element, a non-numeric number or an
        /// absent response element surfaces as an exception, never as a partial result.
        /// </summary>
        protected override GetPrizesByCustomerRP HandleResonde(string responseString)
        {
            XDocument xdoc;
            // CheckCharacters is off so the reader does not reject characters that are invalid in
            // XML, letting such replies still load.
            XmlReaderSettings xws = new XmlReaderSettings
            {
                CheckCharacters = false
            };
            // Both readers are disposed once XDocument.Load has read the whole text, because the
            // XDocument then holds its own tree.
            using (TextReader tr = new StringReader(responseString))
                using (XmlReader xr = XmlReader.Create(tr, xws))
                xdoc = XDocument.Load(xr);
            

            // Wrapping the namespace in braces lets ns + "answerCode" convert to an XName in that
            // namespace, so Element lookups below match only children in the service namespace.
            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            // The response element is matched by local name anywhere in the envelope, and First
            // throws if it is absent, e.g. on a SOAP fault. Prizes come from every prizeList
            // descendant. When their elements are absent, Category falls back to an empty
            // PrizeCategory, OtherImages to an empty list and Pagination to
            // Pagination.createEmpty(), while Promotion becomes null; when promotions exist, only
            // the first is kept. Flags must exist or First throws, and each flag is true only for
            // the exact text "true". A missing orderImage makes int.Parse throw. InitLimit is read
            // with a capital I, since element names are case-sensitive.
            return xdoc.Descendants().Where(x => x.Name.LocalName == "GetPrizesByCustomerResponse")
                .Select(x => new GetPrizesByCustomerRP()
                {
                    AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                    PrizeList = x.Descendants().Where(x1 => x1.Name.LocalName == "prizeList").Select(x1 => new PrizeCustomer()
                    {
                        Id = int.Parse(x1.Element(ns + "id").Value),
                        Name = x1.Element(ns + "name")?.Value,
                        Description = x1.Element(ns + "description")?.Value,
                        Points = Common.Utilities.ConvertDouble(x1.Element(ns + "points").Value),
                        Brand = x1.Element(ns + "mark")?.Value,
                        MoneyValue = Common.Utilities.ConvertDouble(x1.Element(ns + "moneyValue").Value),
                        Stock = int.Parse(x1.Element(ns + "stock").Value),
                        MaxToExchange = int.Parse(x1.Element(ns + "maxToExchange").Value),
                        PrizeCode = x1.Element(ns + "prizeCode")?.Value,

                        Category = x1.Element(ns + "category") != null ? x1.Elements().Where(x2 => x2.Name.LocalName == "category").Select(x2 => new PrizeCategory()
                        {
                            Id = int.Parse(x2.Element(ns + "id").Value),
                            Description = x2.Element(ns + "description")?.Value,
                            IdFather = long.Parse(x2.Element(ns + "idFather").Value),
                            Order = int.Parse(x2.Element(ns + "order").Value),
                            ImageFile = x2.Element(ns + "imageFile")?.Value

                        }).First() : new PrizeCategory(),

                        Flags = x1.Elements().Where(x2 => x2.Name.LocalName == "flags").Select(x2 => new CustomerPrizeFlag
                        {
                             Enabled = x2.Element(ns + "enabled").Value == "true" ,
                             MixedPayment = x2.Element(ns + "mixedPayment").Value == "true",
                             OnlyMoneyToPay = x2.Element(ns + "onlyMoneyToPay").Value == "true",
                             OutstandingPrize = x2.Element(ns + "outstandingPrize").Value == "true"

                        }).First(),
                        PathImage = x1.Element(ns + "pathImage")?.Value,
                        PathImageAbsolute = x1.Element(ns + "pathImageAbsolute")?.Value,
                        IssueDate = Common.Utilities.ParseDate(x1.Element(ns + "issueDate").Value),
                        ForeignId = Common.Utilities.ConvertDouble(x1.Element(ns + "foreignId").Value),
                        IdCatalog = long.Parse(x1.Element(ns + "idCatalog").Value),
                        MinimunPointsEP = Common.Utilities.ConvertDouble(x1.Element(ns + "minimunPointsEP").Value),
                        ShippingCostLocal = Common.Utilities.ConvertDouble(x1.Element(ns + "shippingCostLocal").Value),
                        ShippingCostForeign = Common.Utilities.ConvertDouble(x1.Element(ns + "shippingCostForeign").Value),
                        SuggestedRetailPrice = Common.Utilities.ConvertDouble(x1.Element(ns + "suggestedRetailPrice").Value),
                        CurrencyId = long.Parse(x1.Element(ns + "currencyId").Value),
                        CurrencySymbol = x1.Element(ns + "currencySymbol")?.Value,
                        TermsAndConditions = x1.Element(ns + "termsAndConditions")?.Value,
                        AvgQualification = Common.Utilities.ConvertDouble(x1.Element(ns + "avgQualification").Value),
                        OtherImages = x1.Element(ns + "otherImages") != null ? x1.Elements(ns + "otherImages").Select(x2 => new OtherImage()
                        {
                            PathImage = x2.Element(ns + "pathImage")?.Value,
                            PathImageAbsolute = x2.Element(ns + "pathImageAbsolute")?.Value,
                            Order = int.Parse(x2.Element(ns + "orderImage")?.Value)
                        }).ToList() : new System.Collections.Generic.List<OtherImage>(),

                        Promotion = (x1.Elements(ns + "promotions").Any()) ? x1.Elements().Where(x2 => x2.Name.LocalName == "promotions").Select(x2 => new PrizePromotion()
                        {
                            Id = long.Parse(x2.Element(ns + "promotionID").Value),
                            Kind = long.Parse(x2.Element(ns + "promotionPrizes").Element(ns + "kind").Value),
                            PromotionValue = Common.Utilities.ConvertDouble(x2.Element(ns + "promotionPrizes").Element(ns + "valuePrize").Value)

                        }).First() : null

                    }).ToList(),

                    Pagination = x.Element(ns + "pagination") != null ? x.Descendants().Where(x1 => x1.Name.LocalName == "pagination").Select(x1 => new Pagination
                    {
                        InitLimit = int.Parse(x1.Element(ns + "InitLimit").Value),
                        RowCount = int.Parse(x1.Element(ns + "rowCount").Value),
                        RecordsTotal = int.Parse(x1.Element(ns + "recordsTotal").Value),
                        ActualPage = int.Parse(x1.Element(ns + "actualPage").Value),
                        TotalPages = int.Parse(x1.Element(ns + "totalPages").Value),
                    }).First() : Pagination.createEmpty()

                }).First();

        
        }
    }
}
