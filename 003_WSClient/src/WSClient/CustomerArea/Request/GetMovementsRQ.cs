/*
 * Builds a SOAP GetMovementsRequest from optional filter properties and turns the service's XML
 * reply into a GetMovementsRP. Body concatenates the envelope by hand. Each property that is set
 * adds one element in the namespace from Settings.CUSTOMER_AREA_NS, and each unset property adds
 * nothing. HandleResonde loads the reply into an XDocument and reads the first
 * GetMovementsResponse element. From it, one LINQ projection fills the answer code, billing
 * summary, movement containers with their products, concepts and promotions, point totals and
 * pagination. Both methods use the same namespace string, so request and reply agree on
 * Settings.CUSTOMER_AREA_NS.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using Common;
using bravovan;
using bravovan.Extensions;
using bravovan.Model;
using bravovan.WSClient;
using WSClient.CustomerArea.Response;
using WSClient.Model;


namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// A request type bound to GetMovementsRP as its reply type, which is the object HandleResonde
    /// builds.
    /// </summary>
    public class GetMovementsRQ : bravovan.CustomerArea.CustomerAreaRQ<WSClient.CustomerArea.Response.GetMovementsRP>
    {
        /// <summary>
        /// Every filter below is nullable. A null value, or an empty string for the string filters,
        /// leaves its element out of the request entirely rather than sending a default.
        /// </summary>
        public long? ShopId { get; set; }
        public long? ForeignId { get; set; }
        public long? NetId { get; set; }
        public long? PeriodId { get; set; }
        /// <summary>
        /// Unlike the numeric ids, this goes out as text: it is XML-escaped and is dropped when
        /// null or empty.
        /// </summary>
        public string PeriodForeignId { get; set; }
        /// <summary>
        /// Escaped with SecurityElement.Escape, so a value such as "A&amp;B" is sent as
        /// "A&amp;amp;B" and cannot break the envelope.
        /// </summary>
        public string Sku { get; set; }
        public long? ProductCategoryId { get; set; }
        /// <summary>
        /// Although it is named like PeriodForeignId, this is numeric and is written with
        /// string.Format, not escaped as text.
        /// </summary>
        public long? ProductCategoryForeignId { get; set; }
        public long? PromotionId { get; set; }
        public long? AdvancePercentYear { get; set; }
        public long? AdvancePercentMonth { get; set; }
        /// <summary>
        /// Sent through Utilities.DateFormat, and FinalDate is sent the same way. Either date may
        /// be set without the other.
        /// </summary>
        public DateTime? InitialDate { get; set; }
        public DateTime? FinalDate { get; set; }
        public int? Kind { get; set; }
        /// <summary>
        /// Boolean filters are written through the ToLowerString extension, not string.Format, so
        /// they do not use the default "True"/"False" text of bool.
        /// </summary>
        public bool? AddGrouped { get; set; }
        public int? BillingTargetKind { get; set; }
        public string ConceptCode { get; set; }
        public bool? CalculateTotalPromotions { get; set; }
        public bool? CalculateTotalPointsChargedByProducts { get; set; }
        public bool? CalculateTotalPointsRedeemed { get; set; }
        public bool? CalculateTotalPointsDeprecated { get; set; }
        /// <summary>
        /// Sent as its own element like the Calculate* flags. Whether the reply then carries
        /// movements or totals depends on the service.
        /// </summary>
        public bool? ShowMovements { get; set; }
        public bool? CalculateGeneralBillingData { get; set; }
        /// <summary>
        /// Written by its own toXMLString and inserted as it is. When null, no pagination element
        /// is sent. The reply's pagination block is parsed into a new Pagination instance, not into
        /// this one.
        /// </summary>
        public Pagination Pagination { get; set; }

        /// <summary>
        /// Returns the whole envelope as one string. Each optional part is a conditional expression
        /// that yields either a complete element or "". For example, with Kind = 3 and ShopId null,
        /// the body holds "&lt;fid:kind&gt;3&lt;/fid:kind&gt;" and an empty line where shopId would
        /// be. Numbers are formatted by string.Format. Free text and the session are escaped with
        /// SecurityElement.Escape.
        /// </summary>
        protected override string Body()
        {
            // The fid prefix is bound here to Settings.CUSTOMER_AREA_NS. Child elements come out
            // in the order they are concatenated, and the indentation and line breaks of the
            // verbatim string go into the output.
            string request = @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.CUSTOMER_AREA_NS + @"'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetMovementsRequest>
                                 <fid:session>" + SecurityElement.Escape(Session) + @"</fid:session>
                                 " + (InitialDate.HasValue ? "<fid:initialDate>" + Utilities.DateFormat(InitialDate.Value) + "</fid:initialDate>" : "") + @"
                                 " + (FinalDate.HasValue ? "<fid:finalDate>" + Utilities.DateFormat(FinalDate.Value) + "</fid:finalDate>" : "") + @"                                                                 
                                 " + (Kind.HasValue ? string.Format("<fid:kind>{0}</fid:kind>", Kind.Value) : "") + @"
                                 " + (ShopId.HasValue ? string.Format("<fid:shopId>{0}</fid:shopId>", ShopId.Value) : "") + @"
                                 " + (ForeignId.HasValue ? string.Format("<fid:foreignId>{0}</fid:foreignId>", ForeignId.Value) : "") + @"
                                 " + (NetId.HasValue ? string.Format("<fid:netId>{0}</fid:netId>", NetId.Value) : "") + @"
                                 " + (PeriodId.HasValue ? string.Format("<fid:periodId>{0}</fid:periodId>", PeriodId.Value) : "") + @"
                                 " + (!string.IsNullOrEmpty(PeriodForeignId) ? "<fid:periodForeignId>" + SecurityElement.Escape(PeriodForeignId) + "</fid:periodForeignId>" : "") + @"
                                 " + (!string.IsNullOrEmpty(Sku) ? "<fid:sku>" + SecurityElement.Escape(Sku) + "</fid:sku>" : "") + @"
                                 " + (ProductCategoryId.HasValue ? string.Format("<fid:productCategoryId>{0}</fid:productCategoryId>", ProductCategoryId.Value) : "") + @"
                                 " + (ProductCategoryForeignId.HasValue ? string.Format("<fid:productCategoryForeignId>{0}</fid:productCategoryForeignId>", ProductCategoryForeignId.Value) : "") + @"
                                 " + (PromotionId.HasValue ? string.Format("<fid:promotionId>{0}</fid:promotionId>", PromotionId.Value) : "") + @"
                                 " + (AdvancePercentYear.HasValue ? string.Format("<fid:advancePercentYear>{0}</fid:advancePercentYear>", AdvancePercentYear.Value) : "") + @"
                                 " + (AdvancePercentMonth.HasValue ? string.Format("<fid:advancePercentMonth>{0}</fid:advancePercentMonth>", AdvancePercentMonth.Value) : "") + @"
                                 " + (AddGrouped.HasValue ? "<fid:addGrouped>" + AddGrouped.Value.ToLowerString() + "</fid:addGrouped>" : "") + @"
                                 " + (BillingTargetKind.HasValue ? string.Format("<fid:billingTargetKind>{0}</fid:billingTargetKind>", BillingTargetKind.Value) : "") + @"
                                 " + (!string.IsNullOrEmpty(ConceptCode) ? "<fid:conceptCode>" + SecurityElement.Escape(ConceptCode) + "</fid:conceptCode>" : "") + @"
                                 " + (CalculateTotalPromotions.HasValue ? "<fid:calculateTotalPromotions>" + CalculateTotalPromotions.Value.ToLowerString() + "</fid:calculateTotalPromotions>" : "") + @"
                                 " + (CalculateTotalPointsChargedByProducts.HasValue ? "<fid:calculateTotalPointsChargedByProducts>" + CalculateTotalPointsChargedByProducts.Value.ToLowerString() + "</fid:calculateTotalPointsChargedByProducts>" : "") + @"
                                 " + (CalculateTotalPointsRedeemed.HasValue ? "<fid:calculateTotalPointsRedeemed>" + CalculateTotalPointsRedeemed.Value.ToLowerString() + "</fid:calculateTotalPointsRedeemed>" : "") + @"
                                 " + (CalculateTotalPointsDeprecated.HasValue ? "<fid:calculateTotalPointsDeprecated>" + CalculateTotalPointsDeprecated.Value.ToLowerString() + "</fid:calculateTotalPointsDeprecated>" : "") + @"
                                 " + (ShowMovements.HasValue ? "<fid:showMovements>" + ShowMovements.Value.ToLowerString() + "</fid:showMovements>" : "") + @"
                                 " + (CalculateGeneralBillingData.HasValue ? "<fid:calculateGeneralBillingData>" + CalculateGeneralBillingData.Value.ToLowerString() + "</fid:calculateGeneralBillingData>" : "") + @"
                                 " + (Pagination != null ? Pagination.toXMLString() : "") + @"
                              </fid:GetMovementsRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
            // No XML object is built, so well-formedness rests on the escaping above and on
            // whatever Pagination.toXMLString returns.
            return request;
        }
        /// <summary>
        /// Maps the raw reply text to a GetMovementsRP. Most fields use Element(...).Value
        /// directly. So a missing required element throws NullReferenceException, a non-numeric id
        /// or count throws FormatException from int.Parse or long.Parse, and a reply with no
        /// GetMovementsResponse throws InvalidOperationException from First().
        /// </summary>
        protected override GetMovementsRP HandleResonde(string responseString)
        {
            XDocument doc;
            // With CheckCharacters off, the reader does not reject characters outside the XML
            // character range. Without it, a reply carrying such characters would fail to load.
            var streamSettings = new XmlReaderSettings { CheckCharacters = false };
            // The readers are disposed once the using block ends. XDocument.Load has already read
            // the whole tree into memory, so doc stays usable afterwards.
            using (var stringReader = new StringReader(responseString))
            using (var xmlReader = XmlReader.Create(stringReader, streamSettings))
            {
                doc = XDocument.Load(xmlReader);
            }
            // The "{uri}" form converts implicitly to an XName. So ns + "answerCode" names
            // answerCode in the customer-area namespace, and an element with the same local name
            // in another namespace is not matched.
            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";
            // The response element is found by local name alone, at any depth under the SOAP
            // envelope, so its prefix does not matter. Its children are then looked up with the
            // namespace. If several match, only the first is mapped.
            return (from response in doc.Descendants()
                where response.Name.LocalName == "GetMovementsResponse"
                select new GetMovementsRP()
                {
                    // Only the first generalBillingData is kept, and a new empty
                    // GeneralBillingData is used when there is none. An empty totalBilling becomes
                    // 0, but a missing one throws. Inside it, only the first billingDataByProduct
                    // and productTarget survive FirstOrDefault. Each movements element becomes one
                    // MovementContainer. A movement's description comes from
                    // MovementDictionary.Map by kind, or "" when the kind has no entry. Notes
                    // becomes "" and products an empty list when absent. Concepts and promotions
                    // are gathered with Descendants, so they are found at any depth. Pagination is
                    // matched by local name anywhere in the response and stays null when there is
                    // none.
                    AnswerCode = int.Parse(response.Element(ns + "answerCode").Value),

                    GeneralBillingData = response.Elements(ns + "generalBillingData").Any() ? response.Elements(ns + "generalBillingData").Select(
                        x1 => new GeneralBillingData()
                        {
                            TotalBilling = !x1.Element(ns + "totalBilling").IsEmpty ?  Utilities.ConvertDouble(x1.Element(ns + "totalBilling").Value) : 0,
                            TotalProductsAmount = Utilities.ConvertDouble(x1.Element(ns + "totalProductsAmount")?.Value),
                            TotalChargedPoints = Utilities.ConvertDouble(x1.Element(ns + "totalChargedPoints")?.Value),
                            AdvancePercentList = x1.Descendants(ns + "advancePercents").Select( 
                                    x2 => new AdvancePercents()
                                    {
                                        CalculationType = int.Parse(x2.Element(ns + "calculation_type").Value),
                                        AdvancePercent = Utilities.ConvertDouble(x2.Element(ns + "advancePercent").Value),
                                        BillingDataByProduct = x2.Descendants(ns + "billingDataByProduct").Select(
                                            x3 => new BillingDataByProduct()
                                        {
                                            Sku = x3.Element(ns + "sku").Value,
                                            BillingTarget = Utilities.ConvertDouble(x3.Element(ns + "billingTarget").Value),
                                            AdvancePercentPeriod = Utilities.ConvertDouble(x3.Element(ns + "advancePercentPeriod").Value),
                                            AmountProductInPeriod = Utilities.ConvertDouble(x3.Element(ns + "amountProductInPeriod").Value),
                                            ProductTarget = x3.Descendants(ns + "productTarget").Select(
                                                x4=>new ProductTarget()
                                                {
                                                    Sku = x4.Element(ns + "sku")?.Value,
                                                    AmountProductInPeriod = Utilities.ConvertDouble(x4.Element(ns + "amountProductInPeriod")?.Value),
                                                }
                                            ).FirstOrDefault()
                                        }).FirstOrDefault()
                                    }
                            ).ToList()
                        }).First() : new GeneralBillingData(),
                    Movements = response.Elements(ns + "movements").Select(
                        x1 => new MovementContainer()
                        {
                            Movement = x1.Elements(ns + "movement").Select(
                                x2 => new Movement()
                                {

                                    Id = long.Parse(x2.Element(ns + "id").Value),
                                        Campaign = long.Parse(x2.Element(ns + "campaign").Value),
                                        Terminal = int.Parse(x2.Element(ns + "terminal").Value),
                                        Card = x2.Element(ns + "card").Value,
                                        CardOld = x2.Element(ns + "cardOld").Value,
                                        Kind = int.Parse(x2.Element(ns + "kind").Value),
                                        MovementDescription = MovementDictionary.Map.ContainsKey(int.Parse(x2.Element(ns + "kind").Value)) ? MovementDictionary.Map[int.Parse(x2.Element(ns + "kind").Value)] : "", 
                                        Customer = x2.Element(ns + "customer").Value,
                                        Operator = int.Parse(x2.Element(ns + "operator").Value),
                                        ChargedCredits = Utilities.ConvertDouble(x2.Element(ns + "chargedCredits").Value),
                                        DischargedCredits = Utilities.ConvertDouble(x2.Element(ns + "dischargedCredits").Value),
                                        ChargedPoints = Utilities.ConvertDouble(x2.Element(ns + "chargedPoints").Value),
                                        DischargedGiftCredits = Utilities.ConvertDouble(x2.Element(ns + "dischargedGiftCredits").Value),
                                        DischargedPoints = Utilities.ConvertDouble(x2.Element(ns + "dischargedPoints").Value),
                                        ChargedPointsStatus = Utilities.ConvertDouble(x2.Element(ns + "chargedPointsStatus").Value),
                                        DischargedPointsStatus = Utilities.ConvertDouble(x2.Element(ns + "dischargedPointsStatus").Value),
                                        CurrencyConversion = Utilities.ConvertDouble(x2.Element(ns + "currencyConversion").Value),
                                        ProfitMoneyLocal = Utilities.ConvertDouble(x2.Element(ns + "profitMoneyLocal").Value),
                                        TotalMoney = Utilities.ConvertDouble(x2.Element(ns + "totalMoney").Value),
                                        TotalBenefits = Utilities.ConvertDouble(x2.Element(ns + "totalBenefits").Value),
                                        DateTime = Utilities.ParseDate(x2.Element(ns + "dateTime").Value),
                                        LocalTime = Utilities.ParseDate(x2.Element(ns + "localTime").Value),
                                        Notes = x2.Elements(ns + "notes").Any() ? x2.Element(ns + "notes").Value : "",
                                        Products = x2.Elements(ns + "products").Any() ? x2.Elements(ns + "products").Select(
                                            x3 => new MovementProduct()
                                            {
                                                Code = x3.Element(ns + "code").Value,
                                                Points = Utilities.ConvertDouble(x3.Element(ns + "points").Value),
                                                Quantity = int.Parse(x3.Element(ns + "quantity").Value),
                                                Price = Utilities.ConvertDouble(x3.Element(ns + "price").Value),
                                                ChargedPoints = Utilities.ConvertDouble(x3.Element(ns + "chargedPoints").Value),
                                                Cost = Utilities.ConvertDouble(x3.Element(ns + "cost").Value),
                                                Name = x3.Element(ns + "name").Value,
                                                Category = x3.Element(ns + "category").Value
                                            }
                                        ).ToList() : new List<MovementProduct>(),
                                        Concepts = x2.Descendants(ns + "concepts").Select(
                                            x3 => new Concept()
                                        {
                                            Code = x3.Element(ns + "code").Value,
                                            Amount = Utilities.ConvertDouble(x3.Element(ns + "amount").Value)
                                        }).ToList(),
                            }).ToList(),
                            Promotions = x1.Descendants(ns + "promotions").Select(
                                x2 => new MovementPromotion()
                                {
                                    Id = long.Parse(x2.Element(ns + "promotionID").Value),
                                    Description = x2.Element(ns + "description").Value,
                                    PromotionPrizes = x2.Descendants(ns + "promotionPrizes").Select(
                                        x3 => new PromotionPrize()
                                        {
                                            Kind = int.Parse(x3.Element(ns + "kind").Value),
                                            ValuePrize = Utilities.ConvertDouble(x3.Element(ns + "valuePrize").Value),
                                            FinalPointsPrize = Utilities.ConvertDouble(x3.Element(ns + "finalPointsPrize").Value),
                                        }).ToList()
                                }
                                ).ToList(),
                        }
                    ).ToList(),
                    TotalPointsChargedByProducts = Utilities.ConvertDouble(response.Element(ns + "totalPointsChargedByProducts")?.Value),
                    TotalPointsRedeemed = Utilities.ConvertDouble(response.Element(ns + "totalPointsRedeemed")?.Value),
                    TotalPointsDeprecated = Utilities.ConvertDouble(response.Element(ns + "totalPointsDeprecated")?.Value),
                    Pagination = (
                        from pagination in response.Descendants()
                        where pagination.Name.LocalName == "pagination"
                        select new Pagination()
                        {
                            // The element name is InitLimit, starting with a capital letter,
                            // unlike the other camelCase names here. XML names are case-sensitive,
                            // so this must match the reply exactly. A response with no pagination
                            // element leaves Pagination null.
                            InitLimit = int.Parse(pagination.Element(ns + "InitLimit").Value),
                            RowCount = int.Parse(pagination.Element(ns + "rowCount").Value),
                            RecordsTotal = int.Parse(pagination.Element(ns + "recordsTotal").Value),
                            ActualPage = int.Parse(pagination.Element(ns + "actualPage").Value),
                            TotalPages = int.Parse(pagination.Element(ns + "totalPages").Value)
                        }
                    ).FirstOrDefault()
                }
            ).First();

        }
    }
}
