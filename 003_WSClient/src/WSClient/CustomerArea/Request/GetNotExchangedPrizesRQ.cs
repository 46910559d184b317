/*
 * Builds a SOAP request that asks the customer-area service for a session's prizes that have not
 * been exchanged, and turns the SOAP reply into a GetNotExchangedPrizesRP object graph. Body
 * supplies the envelope text from the session and an optional paging block. HandleResonde receives
 * the raw reply string and maps the response element's answer code, prize groups, per-prize
 * details and paging data onto model objects. Both sides use the namespace from
 * Settings.CUSTOMER_AREA_NS: it binds the fid prefix when sending and qualifies the element
 * lookups when reading.
 */
using System;
using System.Linq;
using System.Web;
using System.Xml;
using bravovan;
using bravovan.CustomerArea;
using bravovan.Model;
using WSClient.CustomerArea.Response;
using Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Request type tied to its response type through the generic base, so HandleResonde must
    /// return a GetNotExchangedPrizesRP.
    /// </summary>
    public class GetNotExchangedPrizesRQ : CustomerAreaRQ<GetNotExchangedPrizesRP>
    {
        /// <summary>
        /// Optional paging window for the request; when it is null, Body writes no paging element
        /// at all.
        /// </summary>
        public Pagination Pagination { get; set; }

        public GetNotExchangedPrizesRQ() : base()
        {
        }

        /// <summary>
        /// Produces the whole SOAP 1.1 envelope as one interpolated string. The session value goes
        /// inside fid:session, and if Pagination is set, the XML from its toXMLString is placed
        /// right after it inside the request element. The fid prefix is bound to
        /// Settings.CUSTOMER_AREA_NS, so the request element lives in that namespace.
        /// </summary>
        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:GetNotExchangedPrizesRequest>
                             <fid:session>{Session}</fid:session>
                             {(Pagination != null ? Pagination.toXMLString() : "")}
                          </fid:GetNotExchangedPrizesRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
        }

        /// <summary>
        /// Parses the reply and maps the first element whose local name is
        /// GetNotExchangedPrizesResponse, whatever its namespace. If no such element exists, First
        /// throws InvalidOperationException. Required children are read with .Value directly, so a
        /// missing one ends in NullReferenceException. int.Parse and long.Parse throw
        /// FormatException on text that is not a number. Only the elements read through ?. are
        /// optional.
        /// </summary>
        protected override GetNotExchangedPrizesRP HandleResonde(string responseString)
        {
            System.Xml.Linq.XDocument document;
            System.Xml.XmlReaderSettings xs = new System.Xml.XmlReaderSettings();
            // Turns off the reader's character range check, so replies holding characters or
            // character references outside the legal XML range are not rejected while loading.
            xs.CheckCharacters = false;
            using (System.IO.StringReader strr = new System.IO.StringReader(responseString))
            using (System.Xml.XmlReader xreader = System.Xml.XmlReader.Create(strr, xs))
            {
                // The whole tree is loaded before the using blocks dispose the reader, so the
                // document stays usable afterwards.
                document = System.Xml.Linq.XDocument.Load(xreader);
            }
            // Prefix in the {namespace}localname form that XName accepts, so ns + "answerCode"
            // names answerCode in the customer-area namespace. Child lookups built from it match
            // only elements in exactly that namespace, and names are compared case-sensitively.
            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            // Each prizes element anywhere under the response becomes an ExchangePrize, and each
            // direct prize child of it becomes a PrizeExchangePrize. That entry in turn holds its
            // own nested prize element, which is read as the ExchangePrize2 details. Because
            // Elements looks only at direct children, the inner prize is not taken as another list
            // entry. Single-valued parts (flags, details, category, shippingCost, review,
            // trackingSend, pagination) use FirstOrDefault, so an absent part is left null and
            // extra ones are ignored. A boolean is true only for the exact text "true"; "True" or
            // "1" give false. Tracking dates stay null when their element is missing.
            return document.Descendants().Where(x => x.Name.LocalName == "GetNotExchangedPrizesResponse").Select(x => new GetNotExchangedPrizesRP()
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                Prizes = x.Descendants(ns + "prizes").Select(x1 => new ExchangePrize()
                {
                    Id = long.Parse(x1.Element(ns + "id").Value),
                    Code = x1.Element(ns + "code").Value,
                    PrizeList = x1.Elements(ns + "prize").Select(x2 => new PrizeExchangePrize()
                    {
                        Id = long.Parse(x2.Element(ns + "id").Value),
                        ExchangeDate = Common.Utilities.ParseDate(x2.Element(ns + "exchangeDate").Value),
                        Flags = x2.Elements(ns + "flags").Select(x3 => new PrizeExchangeFlag()
                        {
                            Flags = int.Parse(x3.Element(ns + "flags").Value),
                            AvailableForRetirement = x3.Element(ns + "availableForRetirement").Value == "true",
                            Ordered = x3.Element(ns + "ordered").Value == "true",
                            Retired = x3.Element(ns + "retired").Value == "true",
                            SentToShop = x3.Element(ns + "sentToShop").Value == "true",
                            InStock = x3.Element(ns + "inStock").Value == "true",
                            Confirmed = x3.Element(ns + "confirmed").Value == "true",
                            ReturnedForDamage = x3.Element(ns + "returnedForDamage").Value == "true",
                            NotDeliveredCustomerMissing = x3.Element(ns + "notDeliveredCustomerMissing").Value == "true",
                            InTransit = x3.Element(ns + "inTransit").Value == "true"
                        }).FirstOrDefault(),
                        Points = x2.Element(ns + "points").Value.ConvertDouble(),
                        Quantity = int.Parse(x2.Element(ns + "quantity").Value),
                        Prize = x2.Elements(ns + "prize").Select(x3 => new ExchangePrize2()
                        {
                            Id = long.Parse(x3.Element(ns + "id").Value),
                            Name = x3.Element(ns + "name").Value,
                            Description = x3.Element(ns + "description")?.Value,
                            Points = x3.Element(ns + "points").Value.ConvertDouble(),
                            MoneyValue = x3.Element(ns + "moneyValue").Value.ConvertDouble(),
                            Stock = int.Parse(x3.Element(ns + "stock").Value),
                            MaxToExchange = int.Parse(x3.Element(ns + "maxToExchange").Value),
                            PrizeCode = x3.Element(ns + "prizeCode").Value,
                            Category = x3.Descendants(ns + "category").Select(x4 => new PrizeExchangeCategory()
                            {
                                Id = int.Parse(x4.Element(ns + "id").Value),
                                Description = x4.Element(ns + "description").Value
                            }).FirstOrDefault(),
                            PathImage = x3.Element(ns+"pathImage")?.Value,
                            PathImageAbsolute = x3.Element(ns + "pathImageAbsolute")?.Value,
                            IssueDate = Common.Utilities.ParseDate(x3.Element(ns + "issueDate").Value),
                            ForeignId = x3.Element(ns + "foreignId").Value.ConvertDouble(),
                            IdCatalog = int.Parse(x3.Element(ns + "idCatalog").Value),
                            MinimunPointsEP = x3.Element(ns + "minimunPointsEP").Value.ConvertDouble(),
                            ShippingCostLocal = x3.Element(ns + "shippingCostLocal").Value.ConvertDouble(),
                            ShippingCostForeign = x3.Element(ns + "shippingCostForeign").Value.ConvertDouble(),
                            SuggestedRetailPrice = x3.Element(ns + "suggestedRetailPrice").Value.ConvertDouble(),
                            CurrencyId = int.Parse(x3.Element(ns + "currencyId").Value),
                            CurrencySymbol = x3.Element(ns + "currencySymbol").Value
                        }).FirstOrDefault(),
                        ShippingCost = x2.Elements(ns + "shippingCost").Select(x3 => new ShippingCost()
                        {
                            ShippingCostValue = x3.Element(ns + "shippingCost").Value.ConvertDouble(),
                            ShippingTaxes = x3.Element(ns + "shippingTaxes").Value.ConvertDouble()
                        }).FirstOrDefault(),
                        Review = x2.Descendants(ns + "review").Select(x3 => new Model.Review()
                        {
                            UseReview = x3.Element(ns + "useReview").Value == "true",
                            StarRate = int.Parse(x3.Element(ns + "starRate").Value)
                        }).FirstOrDefault(),
                        TrackingSend = x2.Elements(ns + "trackingSend").Select(x3 => new TrackingSend()
                        {
                            ShippingDate = (x3.Element(ns + "shippingDate") != null ? Common.Utilities.ParseDate(x3.Element(ns + "shippingDate").Value) : (DateTime?)null),
                            ShippingDocumentNbr = x3.Element(ns + "shippingDocumentNbr")?.Value,
                            SendingCompany = x3.Element(ns + "sendingCompany")?.Value,
                            TrackingNumber = x3.Element(ns + "trackingNumber")?.Value,
                            EstimatedDeliverDate = (x3.Element(ns + "estimatedDeliverDate") != null ? Common.Utilities.ParseDate(x3.Element(ns + "estimatedDeliverDate").Value) : (DateTime?)null)
                        }).FirstOrDefault()
                    }).ToList()
                }).ToList(),
                Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination").Select(x1 => new Pagination()
                {
                    InitLimit = int.Parse(x1.Element(ns + "InitLimit").Value),
                    RowCount = int.Parse(x1.Element(ns + "rowCount").Value),
                    RecordsTotal = int.Parse(x1.Element(ns + "recordsTotal").Value),
                    ActualPage = int.Parse(x1.Element(ns + "actualPage").Value),
                    TotalPages = int.Parse(x1.Element(ns + "totalPages").Value)
                }).FirstOrDefault()
            }).First();
        }

    }
}
