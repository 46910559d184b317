/*
 * Builds the SOAP envelope for an ExchangePrizesRequest from this object's properties and turns
 * the ExchangePrizesResponse XML into an ExchangePrizesRP. Body() puts the envelope together by
 * string concatenation. Free-text values go through Escape, while ids, quantities and Session are
 * written as plain text. Optional parts are either omitted or sent as empty elements, depending on
 * the field. HandleResonde loads the reply, finds the response element by local name, and then
 * reads its children through names qualified with the customer-area namespace. Required children
 * are parsed strictly, so a missing or malformed one throws instead of yielding a default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using Common;
using bravovan;
using bravovan.CustomerArea;
using bravovan.Model;
using bravovan.WSClient;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Request type whose reply is ExchangePrizesRP; Session and Settings.CUSTOMER_AREA_NS come
    /// from outside this class.
    /// </summary>
    public class ExchangePrizesRQ : CustomerAreaRQ<ExchangePrizesRP>
    {
        /// <summary>
        /// Starts as an empty list, so Body() can loop over it without a null check; an empty list
        /// sends no exchangeablePrizes elements at all.
        /// </summary>
        public List<ExchangeablePrize> ExchangeablePrizes { get; set; } = new List<ExchangeablePrize>();
        /// <summary>
        /// Always sent: a null value gives an empty notes element rather than dropping it.
        /// </summary>
        public string Notes { get; set; }
        /// <summary>
        /// Unlike Notes, a null voucher code removes the voucherCode element entirely.
        /// </summary>
        public string VoucherCode { get; set; }
        /// <summary>
        /// When null, Body() still sends an empty shippingInformation element.
        /// </summary>
        public ShippingInformation ShippingInformation { get; set; }

        protected override string Body()
        {
            // The opening tags are left unclosed here; the final append in this method closes
            // ExchangePrizesRequest, Body and Envelope, so every fragment added in between lands
            // inside the request element.
            var body = $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:ExchangePrizesRequest>
                             <fid:session>{Session}</fid:session>
                             <fid:notes>{Escape(Notes)}</fid:notes>";

            // Adds one exchangeablePrizes block per prize, in list order; only prizeCode is
            // escaped. ShopId, CatalogId, PointUse and moneyUse are nullable, and each becomes an
            // element only when it has a value. For example, a prize with ShopId 3 and no
            // CatalogId yields a shopId element containing 3 and no catalogId element.
            foreach (var prize in ExchangeablePrizes)
            {
                body +=
                    $@"<fid:exchangeablePrizes>
                                <fid:prizeId>{prize.PrizeId}</fid:prizeId>
                                <fid:prizeCode>{Escape(prize.prizeCode)}</fid:prizeCode>
                                <fid:quantity>{prize.Quantity}</fid:quantity>                                
								{(prize.ShopId != null ? $"<fid:shopId>{prize.ShopId.Value}</fid:shopId>" : "")}
								{(prize.CatalogId != null ? $"<fid:catalogId>{prize.CatalogId.Value}</fid:catalogId>" : "")}                                
                                {(prize.PointUse != null ? $"<fid:pointUse>{prize.PointUse.Value}</fid:pointUse>" : "")}
                                {(prize.moneyUse != null ? $"<fid:moneyUse>{prize.moneyUse.Value}</fid:moneyUse>" : "")}
                             </fid:exchangeablePrizes>";
            }

	        // Address, zip, contact name and note are always emitted, empty when null.
	        // contactTelephone and visitHour are emitted only when they are non-null.
	        if (ShippingInformation != null)
	        {
				// ForeignShipping is a string and is written as it is.
				body += $@"<fid:shippingInformation>
                                <fid:address1>{Escape(ShippingInformation.Address1)}</fid:address1>
                                <fid:address2>{Escape(ShippingInformation.Address2)}</fid:address2>
                                <fid:address3>{Escape(ShippingInformation.Address3)}</fid:address3>
                                <fid:zip>{Escape(ShippingInformation.Zip)}</fid:zip>
                                {(ShippingInformation.ContactTelephone != null ? $"<fid:contactTelephone>{Escape(ShippingInformation.ContactTelephone)}</fid:contactTelephone>" : "")}
                                <fid:contactName>{Escape(ShippingInformation.ContactName)}</fid:contactName>
                                {(ShippingInformation.VisitHour != null ? $"<fid:visitHour>{Escape(ShippingInformation.VisitHour)}</fid:visitHour>" : "")}
                                <fid:note>{Escape(ShippingInformation.Note)}</fid:note>
                                <fid:foreignShipping>{ShippingInformation.ForeignShipping}</fid:foreignShipping>								
                             </fid:shippingInformation>";
	        }
	        else
	        {
		        // An empty element is sent, not an omitted one, when no shipping data is given.
		        body += "<fid:shippingInformation></fid:shippingInformation>";
	        }

            // This is appended after shippingInformation, so element order in the request is
            // notes, prizes, shipping, voucher.
            body += VoucherCode != null ? $"<fid:voucherCode>{Escape(VoucherCode)}</fid:voucherCode>" : "";

            // Closes the three elements opened in the first fragment; without it the request would
            // not be well-formed XML.
            body +=
                @"
                          </fid:ExchangePrizesRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";

            return body;
        }

        /// <summary>
        /// Null stays null, and string interpolation writes a null as nothing, which is how null
        /// fields become empty elements. Any other value is converted with ToString and has &lt;,
        /// &gt;, &amp;, quotes and apostrophes replaced by entities. For example, "A&amp;B" is
        /// written as "A&amp;amp;B".
        /// </summary>
        private static string Escape(object value)
        {
            return value == null ? null : SecurityElement.Escape(value.ToString());
        }

        /// <summary>
        /// Converts the raw reply text into an ExchangePrizesRP. The whole object graph is built in
        /// one LINQ expression, so any parse failure aborts the result.
        /// </summary>
        protected override ExchangePrizesRP HandleResonde(string responseString)
        {
            XDocument responseXml;
            // With character checking off, the reader does not reject characters that are invalid
            // in XML, so such text in the reply does not stop the load.
            var settings = new XmlReaderSettings { CheckCharacters = false };
            // The document is fully loaded into memory inside these using blocks, so disposing the
            // reader and StringReader afterwards does not affect responseXml.
            using (var sr = new StringReader(responseString))
                using (var xmlReader = XmlReader.Create(sr, settings))
                {
                    responseXml = XDocument.Load(xmlReader);
                }

            // The braces form an expanded name that XName converts from a string. Every Element
            // and Elements lookup below therefore matches only children in the customer-area
            // namespace, while the Descendants filters on LocalName match any namespace.
            var ns = "{" + Settings.CUSTOMER_AREA_NS + "}";
            // First() throws when no ExchangePrizesResponse element exists, for example in a reply
            // with a different body. The customer, movement, exchangeCode and nested sections use
            // FirstOrDefault, so an absent section becomes null. Once a section is present, its
            // required children are read with .Value, so a missing child throws, and text that
            // int, long or double parsing rejects throws a FormatException. Doubles read with
            // InvariantCulture take "12.5" as 12.5 whatever the current culture. Flag fields are
            // true only for the exact text "true", so "True" or "1" give false.
            // MovementDescription is looked up in MovementDictionary.Map by the kind value.
            // PrizeList holds all direct prize children of exchangeCode and is empty when there
            // are none.
            return responseXml.Descendants().Where(x => x.Name.LocalName == "ExchangePrizesResponse").Select(x =>
                new ExchangePrizesRP
                {
                    AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                    Customer = x.Descendants().Where(x1 => x1.Name.LocalName == "customer").Select(x1 => new CustomerExchange
                    {
                        BalancePoints = (x1.Element(ns + "balance_points")?.Value).ConvertDouble()

                    }).FirstOrDefault(),
                    Movement = x.Descendants().Where(x1 => x1.Name.LocalName == "movement").Select(x1 => new Model.Movement
                    {
                        Id = long.Parse(x1.Element(ns + "id").Value),
                        Campaign = long.Parse(x1.Element(ns + "campaign").Value),
                        Terminal = int.Parse(x1.Element(ns + "terminal").Value),
                        Card = x1.Element(ns + "card").Value,
                        CardOld = x1.Element(ns + "cardOld").Value,
                        Kind = int.Parse(x1.Element((ns + "kind")).Value),
                        MovementDescription = MovementDictionary.Map[int.Parse(x1.Element(ns + "kind").Value)],
                        Customer = x1.Element(ns + "customer").Value,
                        Operator = int.Parse(x1.Element(ns + "operator").Value),
                        DateTime = x1.Element(ns + "dateTime").Value.ParseDate(),
                        LocalTime = x1.Element(ns + "localTime").Value.ParseDate(),
                        ChargedCredits = double.Parse(x1.Element((ns + "chargedCredits")).Value, CultureInfo.InvariantCulture),
                        DischargedCredits = double.Parse(x1.Element((ns + "dischargedCredits")).Value, CultureInfo.InvariantCulture),
                        ChargedGiftCredits = double.Parse(x1.Element((ns + "chargedGiftCredits")).Value, CultureInfo.InvariantCulture),
                        DischargedGiftCredits = double.Parse(x1.Element((ns + "dischargedGiftCredits")).Value, CultureInfo.InvariantCulture),
                        ChargedPoints = x1.Element(ns + "chargedPoints").Value.ConvertDouble(),
                        DischargedPoints = x1.Element(ns + "dischargedPoints").Value.ConvertDouble(),
                        ChargedPointsStatus = double.Parse(x1.Element((ns + "chargedPointsStatus")).Value, CultureInfo.InvariantCulture),
                        DischargedPointsStatus = double.Parse(x1.Element((ns + "dischargedPointsStatus")).Value, CultureInfo.InvariantCulture),
                        CurrencyConversion = double.Parse(x1.Element((ns + "currencyConversion")).Value, CultureInfo.InvariantCulture),
                        ProfitMoneyLocal = double.Parse(x1.Element((ns + "profitMoneyLocal")).Value, CultureInfo.InvariantCulture),
                        TotalMoney = double.Parse(x1.Element((ns + "totalMoney")).Value, CultureInfo.InvariantCulture),
                        TotalBenefits = double.Parse(x1.Element((ns + "totalBenefits")).Value, CultureInfo.InvariantCulture),
                        Notes = x1.Element((ns + "notes"))?.Value,
                        Discount = double.Parse(x1.Element((ns + "discount")).Value, CultureInfo.InvariantCulture),
                        KindCharge = int.Parse(x1.Element((ns + "kindCharge")).Value),
                        Flags = x1.Elements(ns + "flags").Select(x2 => new FlagMovement
                        {
                            Flags = long.Parse(x2.Element(ns + "flags").Value),
                            Canceled = x2.Element((ns + "canceled"))?.Value == "true",
                            WinPromo = x2.Element((ns + "winPromo"))?.Value == "true",
                            WinDiscount = x2.Element((ns + "winDiscount"))?.Value == "true"
                        }).FirstOrDefault()
                    }).FirstOrDefault(),
                    ExchangeCode = x.Descendants().Where(x1 => x1.Name.LocalName == "exchangeCode").Select(x1 =>
                        new Model.ExchangeCode
                        {
                            Id = long.Parse(x1.Element(ns + "id").Value),
                            Code = x1.Element(ns + "code").Value,
                            Flag = x1.Descendants().Where(x2 => x2.Name.LocalName == "flags").Select(x2 =>
                                new Model.ExchangeFlag
                                {
                                    Flags = int.Parse(x2.Element(ns + "flags").Value),
                                    Enabled = x2.Element(ns + "enabled").Value == "true",
                                    RetiredAllPrizes = x2.Element(ns + "retiredAllPrizes").Value == "true"
                                }).FirstOrDefault(),
                            PrizeList = x1.Elements(ns + "prize").Select(x2 => new Model.PrizeExchangeCode
                            {
                                Id = long.Parse(x2.Element(ns + "id").Value),
                                ExchangeDate = x2.Element(ns + "exchangeDate").Value.ParseDate(),
                                Flags = x2.Elements(ns + "flags").Select(x3 => new Model.PrizeExchangeFlag
                                {

                                    Flags = int.Parse(x3.Element(ns + "flags").Value),
                                    AvailableForRetirement =
                                        x3.Element(ns + "availableForRetirement").Value == "true",
                                    Ordered = x3.Element(ns + "ordered").Value == "true",
                                    Retired = x3.Element(ns + "retired").Value == "true",
                                    SentToShop = x3.Element(ns + "sentToShop").Value == "true",
                                    InStock = x3.Element(ns + "inStock").Value == "true",
                                    Confirmed = x3.Element(ns + "confirmed").Value == "true",
                                    ReturnedForDamage = x3.Element(ns + "returnedForDamage").Value == "true",
                                    NotDeliveredCustomerMissing =
                                        x3.Element(ns + "notDeliveredCustomerMissing").Value == "true",
                                    InTransit = x3.Element(ns + "inTransit").Value == "true"
                                }).FirstOrDefault(),
                                Points = x2.Element(ns + "points").Value.ConvertDouble(),
                                MoneyUsed = x2.Element(ns + "moneyUsed").Value.ConvertDouble(),
                                Quantity = int.Parse(x2.Element(ns + "quantity").Value),
                                Prize = x2.Elements(ns + "prize").Select(x3 => new Model.ExchangePrize2
                                {
                                    Id = long.Parse(x3.Element(ns + "id").Value),
                                    Name = x3.Element(ns + "name").Value,
                                    Description = x3.Element(ns + "description")?.Value,
                                    Points = x3.Element(ns + "points").Value.ConvertDouble(),
                                    MoneyValue = x3.Element(ns + "moneyValue").Value.ConvertDouble(),
                                    Stock = int.Parse(x3.Element(ns + "stock").Value),
                                    MaxToExchange = int.Parse(x3.Element(ns + "maxToExchange").Value),
                                    PrizeCode = x3.Element(ns + "prizeCode").Value,
                                    Category = x3.Elements(ns + "category").Select(x4 =>
                                        new Model.PrizeExchangeCategory
                                        {
                                            Id = int.Parse(x4.Element(ns + "id").Value),
                                            Description = x4.Element(ns + "description").Value,
                                            IdFather = int.Parse(x4.Element(ns + "idFather").Value),
                                            Order = int.Parse(x4.Element(ns + "order").Value),
                                            ImageFile = x4.Element(ns + "imageFile").Value
                                        }).FirstOrDefault(),
                                    Flags = x3.Elements(ns + "flags").Select(x4 =>
                                        new Model.PrizeExchangeFlag1
                                        {
                                            Enabled = x4.Element(ns + "enabled").Value == "true",
                                            MixedPayment = x4.Element(ns + "mixedPayment").Value == "true",
                                            OnlyMoneyToPay = x4.Element(ns + "onlyMoneyToPay").Value == "true",
                                            OutstandingPrize = x4.Element(ns + "outstandingPrize").Value == "true"
                                        }).FirstOrDefault(),
                                    PathImage = x3.Element(ns + "pathImage")?.Value,
                                    IssueDate = x3.Element(ns + "issueDate").Value.ParseDate(),
                                    ForeignId = double.Parse(x3.Element(ns + "foreignId").Value, CultureInfo.InvariantCulture),
                                    IdCatalog = int.Parse(x3.Element(ns + "idCatalog").Value),
                                    MinimunPointsEP = double.Parse(x3.Element(ns + "minimunPointsEP").Value, CultureInfo.InvariantCulture),
                                    ShippingCostLocal = double.Parse(x3.Element(ns + "shippingCostLocal").Value, CultureInfo.InvariantCulture),
                                    ShippingCostForeign = double.Parse(x3.Element(ns + "shippingCostForeign").Value, CultureInfo.InvariantCulture),
                                    SuggestedRetailPrice = double.Parse(x3.Element(ns + "suggestedRetailPrice").Value, CultureInfo.InvariantCulture),
                                    CurrencyId = int.Parse(x3.Element(ns + "currencyId").Value),
                                    CurrencySymbol = x3.Element(ns + "currencySymbol").Value
                                }).FirstOrDefault(),
                                Name = x2.Element(ns + "name").Value,
                                ShippingCost = x2.Descendants(ns + "shippingCost").Select(x3 => new ShippingCost
                                {
                                    ShippingCostValue = double.Parse(x3.Element(ns + "shippingCost").Value, CultureInfo.InvariantCulture),
                                    ShippingTaxes = double.Parse(x3.Element(ns + "shippingTaxes").Value, CultureInfo.InvariantCulture)
                                }).FirstOrDefault(),
                                TrackingSend = x2.Descendants(ns + "trackingSend").Select(x3 => new TrackingSend
                                {
                                    ShippingDate = x3.Element(ns + "shippingDate").Value.ParseDate(),
                                    ShippingDocumentNbr = x3.Element(ns + "shippingDocumentNbr").Value,
                                    SendingCompany = x3.Element(ns + "sendingCompany").Value,
                                    TrackingNumber = x3.Element(ns + "trackingNumber").Value
                                }).FirstOrDefault()
                            }).ToList()
                        }).FirstOrDefault()
                }).First();
        }
    }
}
