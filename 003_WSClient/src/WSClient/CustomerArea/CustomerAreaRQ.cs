/*
 * Builds SOAP request envelopes for two customer-area operations, a listing of exchanged prizes
 * and a lookup of geographic levels, and maps each XML reply onto typed response objects. Each
 * request class derives from CustomerAreaRQ with its own response type. Each overrides Body, which
 * returns the envelope text built from its properties and the inherited Session, and
 * HandleResonde, which takes the raw reply text. Settings.CUSTOMER_AREA_NS is declared as the fid
 * prefix in outgoing envelopes and also qualifies every child element read from replies, so reply
 * fields are found only in that namespace. A required reply element that is missing, or that holds
 * text Int32.Parse or Int64.Parse rejects, throws instead of yielding a partial result.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Common;

namespace WSClient.CustomerArea
{
    using bravovan;
    using bravovan.CustomerArea;
    using bravovan.Model;
    using WSClient.Model;

    namespace Request
    {
        /// <summary>
        /// Request for the customer's exchanged prizes, optionally limited to those pending review
        /// and optionally paged; its reply becomes a GetExchangePrizesRP holding an answer code, a
        /// nested prize list and paging data.
        /// </summary>
        public class GetExchangePrizesRQ : CustomerAreaRQ<Response.GetExchangePrizesRP>
        {

            /// <summary>
            /// Paginado de resultados
            /// </summary>
            public Pagination Pagination { get; set; }
            /// <summary>
            /// Si se espera que solo devuelva canjes a revision, en caso de enviar false o dejar en blanco busca todos
            /// </summary>
            public Boolean? PendingReviews { get; set; }

            /// <summary>
            /// No setup is done here, so Pagination and PendingReviews start as null; a request
            /// built without an initializer sends only the session, and both optional elements are
            /// left out of the envelope.
            /// </summary>
            public GetExchangePrizesRQ()
            {

            }

            /// <summary>
            /// Only builds the envelope as one string; sending it and reading the reply are outside
            /// this method.
            /// </summary>
            protected override string Body()
            {
                // Optional parts are spliced in by conditional expressions. When PendingReviews is
                // null nothing is emitted, true emits a pendingReviews element holding 1, and
                // false emits one holding 0, so false is sent explicitly rather than omitted. The
                // pagination element comes from Pagination.toXMLString only when Pagination is
                // set. The indentation and line breaks of the verbatim string are sent as part of
                // the body.
                return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:GetExchangedPrizesRequest>
                            <fid:session>{Session}</fid:session>
                            {(PendingReviews.HasValue ?
                              string.Format("<fid:pendingReviews>{0}</fid:pendingReviews>", PendingReviews.Value ? 1 : 0)
                              :
                              "")}
                            {(Pagination != null ? Pagination.toXMLString() : "")}                            
                          </fid:GetExchangedPrizesRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
            }

            /// <summary>
            /// Turns the reply text into a GetExchangePrizesRP in one LINQ to XML query. Every
            /// nested list or object is built with ToList or FirstOrDefault inside the
            /// initializers, so the whole tree is materialised when First runs at the end, and any
            /// parse failure surfaces from that call.
            /// </summary>
            protected override Response.GetExchangePrizesRP HandleResonde(string responseString)
            {
                // XDocument.Parse throws XmlException when the reply is not well-formed XML,
                // including characters XML does not allow; the geo-level parser below reads with
                // character checking turned off instead.
                XDocument xml = XDocument.Parse(responseString);
                // Prefix in the braced namespace form that XName accepts from a string, so ns plus
                // "id" names the id element in the service namespace; elements in another
                // namespace, or in none, are not matched by these lookups.
                var ns = "{" + Settings.CUSTOMER_AREA_NS + "}";
                // The response element is matched by local name at any depth, so envelope prefixes
                // and wrapping do not matter. If several match, only the first in document order
                // is used; if none does, First throws InvalidOperationException, for example for a
                // reply whose body holds only a fault.
                Response.GetExchangePrizesRP response = (from x in xml.Descendants()
                                                         where x.Name.LocalName == "GetExchangedPrizesResponse"
                                                         select new Response.GetExchangePrizesRP()
                                                         {
                                                             // answerCode is required: a missing element throws
                                                             // NullReferenceException through Value, and
                                                             // non-integer text throws FormatException. Prizes
                                                             // gathers every prizes element at any depth below
                                                             // the response, one ExchangePrize each.
                                                             AnswerCode = Int32.Parse(x.Element(ns + "answerCode").Value),
                                                             Prizes = (from x1 in x.Descendants(ns + "prizes")
                                                                       select new ExchangePrize()
                                                                       {
                                                                           // id and code are required for each prize. Flags
                                                                           // uses Descendants, so it takes the first flags
                                                                           // element anywhere inside this prizes element in
                                                                           // document order, or null when there is none.
                                                                           Id = Int64.Parse(x1.Element(ns + "id").Value),
                                                                           Code = x1.Element(ns + "code").Value,
                                                                           Flags = (from x2 in x1.Descendants(ns + "flags")
                                                                                    select new ExchangeFlag
                                                                                    {
                                                                                        // Inside a flags block, the integer flags child and
                                                                                        // both booleans are required. A boolean is true only
                                                                                        // for the exact text true; True or 1 give false.
                                                                                        Flags = Int32.Parse(x2.Element(ns + "flags").Value),
                                                                                        Enabled = x2.Element(ns + "enabled").Value == "true" ? true : false,
                                                                                        RetiredAllPrizes = x2.Element(ns + "retiredAllPrizes").Value == "true" ? true : false
                                                                                    }).FirstOrDefault(),
                                                                           PrizeList = (from x2 in x1.Elements(ns + "prize")
                                                                                        select new PrizeExchangePrize()
                                                                                        {
                                                                                            // PrizeList reads only direct prize children of this
                                                                                            // prizes element, so the prize element nested one
                                                                                            // level deeper inside each entry becomes the Prize
                                                                                            // property below rather than another list entry.
                                                                                            // exchangeDate must exist, while deliverDate may be
                                                                                            // absent, in which case null is handed to
                                                                                            // Utilities.ParseDate.
                                                                                            Id = Int64.Parse(x2.Element(ns + "id").Value),
                                                                                            ExchangeDate = Utilities.ParseDate(x2.Element(ns + "exchangeDate").Value),
                                                                                            DeliverDate = Utilities.ParseDate(x2.Element(ns + "deliverDate")?.Value),
                                                                                            Flags = (from x3 in x2.Elements(ns + "flags")
                                                                                                     select new PrizeExchangeFlag
                                                                                                     {
                                                                                                         // The entry's flags block is read with Elements, so
                                                                                                         // only a direct child counts. When the block exists,
                                                                                                         // each of the nine booleans must be present and is
                                                                                                         // true only for the exact text true; when the block
                                                                                                         // is absent, Flags is null.
                                                                                                         Flags = Int32.Parse(x3.Element(ns + "flags").Value),
                                                                                                         AvailableForRetirement = x3.Element(ns + "availableForRetirement").Value == "true" ? true : false,
                                                                                                         Ordered = x3.Element(ns + "ordered").Value == "true" ? true : false,
                                                                                                         Retired = x3.Element(ns + "retired").Value == "true" ? true : false,
                                                                                                         SentToShop = x3.Element(ns + "sentToShop").Value == "true" ? true : false,
                                                                                                         InStock = x3.Element(ns + "inStock").Value == "true" ? true : false,
                                                                                                         Confirmed = x3.Element(ns + "confirmed").Value == "true" ? true : false,
                                                                                                         ReturnedForDamage = x3.Element(ns + "returnedForDamage").Value == "true" ? true : false,
                                                                                                         NotDeliveredCustomerMissing = x3.Element(ns + "notDeliveredCustomerMissing").Value == "true" ? true : false,
                                                                                                         InTransit = x3.Element(ns + "inTransit").Value == "true" ? true : false
                                                                                                     }).FirstOrDefault(),
                                                                                            Points = Utilities.ConvertDouble(x2.Element(ns + "points").Value),
                                                                                            MoneyUsed = Utilities.ConvertDouble(x2.Element(ns + "moneyUsed").Value),
                                                                                            Quantity = Int32.Parse(x2.Element(ns + "quantity").Value),
                                                                                            Prize = (from x3 in x2.Elements(ns + "prize")
                                                                                                     select new ExchangePrize2()
                                                                                                     {
                                                                                                         // Prize holds the item details from the nested prize
                                                                                                         // element, or null if the entry has none. Required
                                                                                                         // are id, name, points, moneyValue, stock,
                                                                                                         // maxToExchange, prizeCode, issueDate, foreignId,
                                                                                                         // idCatalog, minimunPointsEP, shippingCostLocal,
                                                                                                         // shippingCostForeign, suggestedRetailPrice,
                                                                                                         // currencyId, currencySymbol, countSee and
                                                                                                         // countRedention. description, pathImage and
                                                                                                         // pathImageAbsolute may be missing and then become
                                                                                                         // null.
                                                                                                         Id = Int64.Parse(x3.Element(ns + "id").Value),
                                                                                                         Name = x3.Element(ns + "name").Value,
                                                                                                         Description = x3.Element(ns + "description")?.Value,
                                                                                                         Points = Utilities.ConvertDouble(x3.Element(ns + "points").Value),
                                                                                                         MoneyValue = Utilities.ConvertDouble(x3.Element(ns + "moneyValue").Value),
                                                                                                         Stock = Int32.Parse(x3.Element(ns + "stock").Value),
                                                                                                         MaxToExchange = Int32.Parse(x3.Element(ns + "maxToExchange").Value),
                                                                                                         PrizeCode = x3.Element(ns + "prizeCode").Value,
                                                                                                         Category = (from x4 in x3.Elements(ns + "category")
                                                                                                                     select new PrizeExchangeCategory
                                                                                                                     {
                                                                                                                         // Category is the first direct category child, or
                                                                                                                         // null. Within it all five fields are required, and
                                                                                                                         // id, idFather and order must parse as integers.
                                                                                                                         Id = Int32.Parse(x4.Element(ns + "id").Value),
                                                                                                                         Description = x4.Element(ns + "description").Value,
                                                                                                                         IdFather = Int32.Parse(x4.Element(ns + "idFather").Value),
                                                                                                                         Order = Int32.Parse(x4.Element(ns + "order").Value),
                                                                                                                         ImageFile = x4.Element(ns + "imageFile").Value,
                                                                                                                     }).FirstOrDefault(),
                                                                                                         Flags = (from x4 in x3.Elements(ns + "flags")
                                                                                                                  select new PrizeExchangeFlag1
                                                                                                                  {
                                                                                                                      // This flags block holds four booleans and no
                                                                                                                      // integer flags value, unlike the two flags blocks
                                                                                                                      // above; a missing one of the four throws when the
                                                                                                                      // block is present.
                                                                                                                      Enabled = x4.Element(ns + "enabled").Value == "true" ? true : false,
                                                                                                                      MixedPayment = x4.Element(ns + "mixedPayment").Value == "true" ? true : false,
                                                                                                                      OnlyMoneyToPay = x4.Element(ns + "onlyMoneyToPay").Value == "true" ? true : false,
                                                                                                                      OutstandingPrize = x4.Element(ns + "outstandingPrize").Value == "true" ? true : false
                                                                                                                  }).FirstOrDefault(),
                                                                                                         PathImage = x3.Element(ns + "pathImage")?.Value,
                                                                                                         PathImageAbsolute = x3.Element(ns + "pathImageAbsolute")?.Value,
                                                                                                         IssueDate = Utilities.ParseDate(x3.Element(ns + "issueDate").Value),
                                                                                                         ForeignId = Utilities.ConvertDouble(x3.Element(ns + "foreignId").Value),
                                                                                                         IdCatalog = Int32.Parse(x3.Element(ns + "idCatalog").Value),
                                                                                                         MinimunPointsEP = Utilities.ConvertDouble(x3.Element(ns + "minimunPointsEP").Value),
                                                                                                         ShippingCostLocal = Utilities.ConvertDouble(x3.Element(ns + "shippingCostLocal").Value),
                                                                                                         ShippingCostForeign = Utilities.ConvertDouble(x3.Element(ns + "shippingCostForeign").Value),
                                                                                                         SuggestedRetailPrice = Utilities.ConvertDouble(x3.Element(ns + "suggestedRetailPrice").Value),
                                                                                                         CurrencyId = Int32.Parse(x3.Element(ns + "currencyId").Value),
                                                                                                         CurrencySymbol = x3.Element(ns + "currencySymbol").Value,
                                                                                                         CountSee = Int32.Parse(x3.Element(ns + "countSee").Value),
                                                                                                         CountRedention = Int32.Parse(x3.Element(ns + "countRedention").Value),
                                                                                                     }).FirstOrDefault(),
                                                                                            Name = x2.Element(ns + "name").Value,
                                                                                            ShippingCost = (from x3 in x2.Descendants(ns + "shippingCost")
                                                                                                            select new ShippingCost
                                                                                                            {
                                                                                                                // shippingCost is searched at any depth below the
                                                                                                                // entry, and the first match in document order is
                                                                                                                // the outer element, whose amount sits in an inner
                                                                                                                // element also named shippingCost. Both amounts are
                                                                                                                // required once the block exists, and the property
                                                                                                                // is null when there is no block.
                                                                                                                ShippingCostValue = Utilities.ConvertDouble(x3.Element(ns + "shippingCost").Value),
                                                                                                                ShippingTaxes = Utilities.ConvertDouble(x3.Element(ns + "shippingTaxes").Value)
                                                                                                            }).FirstOrDefault(),
                                                                                            TrackingSend = (from x3 in x2.Descendants(ns + "trackingSend")
                                                                                                            select new TrackingSend
                                                                                                            {
                                                                                                                // Both tracking dates are tested for presence first,
                                                                                                                // so a missing shippingDate or estimatedDeliverDate
                                                                                                                // yields null without calling Utilities.ParseDate.
                                                                                                                // The three text fields become null when their
                                                                                                                // element is missing.
                                                                                                                ShippingDate = x3.Element(ns + "shippingDate") == null ? (DateTime?)null : Utilities.ParseDate(x3.Element(ns + "shippingDate")
                                                                                                                                                                                                     .Value),
                                                                                                                ShippingDocumentNbr = x3.Element(ns + "shippingDocumentNbr")?.Value,
                                                                                                                SendingCompany = x3.Element(ns + "sendingCompany")?.Value,
                                                                                                                TrackingNumber = x3.Element(ns + "trackingNumber")?.Value,
                                                                                                                EstimatedDeliverDate = x3.Element(ns + "estimatedDeliverDate") == null ? (DateTime?)null :
                                                                           Utilities.ParseDate(x3.Element(ns + "estimatedDeliverDate")
                                                                                                          .Value)
                                                                                                            }).FirstOrDefault(),
                                                                                            MovementDeliver = (from x3 in x2.Descendants(ns + "movementDeliver")
                                                                                                               select new Movement
                                                                                                               {
                                                                                                                   // Only the first movementDeliver found at any depth
                                                                                                                   // is read. It needs id and campaign as 64-bit
                                                                                                                   // integers and terminal as a 32-bit one; localTime
                                                                                                                   // may be missing, in which case null is passed to
                                                                                                                   // Utilities.ParseDate.
                                                                                                                   Id = Int64.Parse(x3.Element(ns + "id").Value),
                                                                                                   Campaign = Int64.Parse(x3.Element(ns + "campaign").Value),
                                                                                                                   Terminal = Int32.Parse(x3.Element(ns + "terminal").Value),
                                                                                                                   LocalTime = Utilities.ParseDate(x3.Element(ns + "localTime")?.Value)
                                                                                                               }).FirstOrDefault(),
                                                                                            Review = (from x3 in x2.Descendants(ns + "review")
                                                                                                      select new Review
                                                                                                      {
                                                                                                          // Review comes from the first review element at any
                                                                                                          // depth. useReview is true only for the exact text
                                                                                                          // true, starRate must be an integer, and both are
                                                                                                          // required when the element exists.
                                                                                                          UseReview = x3.Element(ns + "useReview").Value == "true" ? true : false,
                                                                                                          StarRate = Int32.Parse(x3.Element(ns + "starRate").Value)
                                                                                                      }).FirstOrDefault(),
                                                                                            PollsDeliver = (from x3 in x2.Descendants(ns + "pollsDeliver")
                                                                                                            select new Poll
                                                                                                            {
                                                                                                                // Only the first pollsDeliver element is used, so
                                                                                                                // the property holds one Poll or null, not a list.
                                                                                                                // id, title and effectiveDays are kept as strings
                                                                                                                // and are required, while dateFrom, dateTo and
                                                                                                                // urlImage may be absent.
                                                                                                                Id = x3.Element(ns + "id").Value,
                                                                                                                Title = x3.Element(ns + "title").Value,
                                                                                                                Flags = (from x4 in x3.Descendants(ns + "flags")
                                                                                                                         select new FlagsPoll
                                                                                                                         {
                                                                                                                             // Both poll flags are read through the
                                                                                                                             // null-conditional Value, so a missing isEnabled or
                                                                                                                             // isTrivia gives false instead of throwing, unlike
                                                                                                                             // the prize flags blocks.
                                                                                                                             IsEnabled = x4.Element(ns + "isEnabled")?.Value == "true" ? true : false,
                                                                                                                             IsTrivia = x4.Element(ns + "isTrivia")?.Value == "true" ? true : false
                                                                                                                         }).FirstOrDefault(),
                                                                                                                DateFrom = Utilities.ParseDate(x3.Element(ns + "dateFrom")?.Value),
                                                                                                                DateTo = Utilities.ParseDate(x3.Element(ns + "dateTo")?.Value),
                                                                                                                UrlImage = x3.Element(ns + "urlImage")?.Value,
                                                                                                                EffectiveDays = x3.Element(ns + "effectiveDays").Value,
                                                                                                                Questions = (from x4 in x3.Descendants(ns + "questions")
                                                                                                                             select new Question
                                                                                                                             {
                                                                                                                                 // Questions gathers every questions element at any
                                                                                                                                 // depth under the poll. For each, id, kind and
                                                                                                                                 // orderToShow must be integers and description must
                                                                                                                                 // exist, while a missing appliedInCalculation counts
                                                                                                                                 // as false.
                                                                                                                                 Id = Int32.Parse(x4.Element(ns + "id").Value),
                                                                                                                                 Description = x4.Element(ns + "description").Value,
                                                                                                                                 Kind = Int32.Parse(x4.Element(ns + "kind").Value),
                                                                                                                                 AppliedInCalculation = x4.Element(ns + "appliedInCalculation")?.Value == "true" ? true : false,
                                                                                                                                 OrderToShow = Int32.Parse(x4.Element(ns + "orderToShow").Value),
                                                                                                                                 Choices = (from x5 in x4.Elements(ns + "choices")
                                                                                                                                            select new Choice
                                                                                                                                            {
                                                                                                                                                // Choices takes only direct choices children of the
                                                                                                                                                // question, in document order; each needs an integer
                                                                                                                                                // id and a description.
                                                                                                                                                Id = Int32.Parse(x5.Element(ns + "id").Value),
                                                                                                                                                Description = x5.Element(ns + "description").Value,
                                                                                                                                                Flags = (from x6 in x5.Descendants(ns + "flags")
                                                                                                                                                         select new FlagsChoice
                                                                                                                                                         {
                                                                                                                                                             // A missing isCorrect, or text other than exactly
                                                                                                                                                             // true, gives false; a choice without a flags block
                                                                                                                                                             // gets null Flags.
                                                                                                                                                             IsCorrect = x6.Element(ns + "isCorrect")?.Value == "true" ? true : false
                                                                                                                                                         }).FirstOrDefault(),
                                                                                                                                                ChoiceByCategoryPoints = (from x6 in x5.Elements(ns + "choiceByCategoryPoints")
                                                                                                                                                                          select new CategoryChoice
                                                                                                                                                                          {
                                                                                                                                                                              // Only the first direct choiceByCategoryPoints
                                                                                                                                                                              // element of the choice is kept, and both of its
                                                                                                                                                                              // fields are optional. Id stays a string, and a
                                                                                                                                                                              // missing pointsGive passes null to
                                                                                                                                                                              // Utilities.ConvertDouble.
                                                                                                                                                                              Id = x6.Element(ns + "id")?.Value,
                                                                                                                                                                              PointsGive = Utilities.ConvertDouble(x6.Element(ns + "pointsGive")?.Value)
                                                                                                                                                                          }).FirstOrDefault()
                                                                                                                                            }).ToList()
                                                                                                                             }).ToList(),
                                                                                                                AnswerLinks = (from x4 in x3.Descendants(ns + "answerLinks")
                                                                                                                               select new AnswerLinks
                                                                                                                               {
                                                                                                                                   // answerLinks takes the first match at any depth.
                                                                                                                                   // movementId and url are kept as text and foreignId
                                                                                                                                   // must parse as Int32, all three required, while a
                                                                                                                                   // missing complete gives false.
                                                                                                                                   MovementId = x4.Element(ns + "movementId").Value,
                                                                                                                   ForeignId = Int32.Parse(x4.Element(ns + "foreignId").Value),
                                                                                                                   Url = x4.Element(ns + "url").Value,
                                                                                                                                   Complete = x4.Element(ns + "complete")?.Value == "true" ? true : false
                                                                                                                               }).FirstOrDefault(),
                                                                                                                PointsGiveCompletePoll = (from x4 in x3.Descendants(ns + "pointsGiveCompletePoll")
                                                                                                                                          select new PointsGiveCompletePoll
                                                                                                                                          {
                                                                                                                                              // Only the first pointsGiveCompletePoll block is
                                                                                                                                              // read; categoryId must be an integer and pointsGive
                                                                                                                                              // is required whenever the block exists.
                                                                                                                                              CategoryId = Int32.Parse(x4.Element(ns + "categoryId").Value),
                                                                                                                                              PointsGive = Utilities.ConvertDouble(x4.Element(ns + "pointsGive").Value)
                                                                                                                                          }).FirstOrDefault(),
                                                                                                            }).FirstOrDefault(),
                                                                                        }).ToList()
                                                                       }).ToList(),
                                                             Pagination = (from x1 in x.Descendants()
                                                                           where x1.Name.LocalName == "pagination"
                                                                           select new Pagination
                                                                           {
                                                                               // Pagination is matched by local name at any depth.
                                                                               // Its InitLimit element starts with a capital
                                                                               // letter, unlike the other fields. Pagination is null
                                                                               // when the reply has no pagination block, including
                                                                               // replies to requests sent without Pagination.
                                                                               InitLimit = Int32.Parse(x1.Element(ns + "InitLimit").Value),
                                                                               RowCount = Int32.Parse(x1.Element(ns + "rowCount").Value),
                                                                               RecordsTotal = Int32.Parse(x1.Element(ns + "recordsTotal").Value),
                                                                               ActualPage = Int32.Parse(x1.Element(ns + "actualPage").Value),
                                                                               TotalPages = Int32.Parse(x1.Element(ns + "totalPages").Value),
                                                                           }).FirstOrDefault()
                                                         }
                    ).First();

                // On success the result always carries a Prizes list, which is empty when there
                // are no prizes, and a Pagination object when the reply has a pagination block.
                return response;
            }
        }

        /// <summary>
        /// Request for the geographic entries at one Level below the parent given by FatherId,
        /// optionally paged; its reply maps to a GetGeoLevelsRP holding an answer code, a list of
        /// id and name pairs and paging data.
        /// </summary>
        public class GetGeoLevelsRQ : CustomerAreaRQ<Response.GetGeoLevelsRP>
        {
            /// <summary>
            /// Nivel solicitado a buscar.
            /// </summary>
            public int Level { get; set; }
            /// <summary>
            /// Id del pais o del estado en caso de solicitar ciudades(Dependiendo <paramref name="Level"/>).
            /// </summary>
            public long FatherId { get; set; }
            /// <summary>
            /// Paginado de resultados
            /// </summary>
            public Pagination Pagination { get; set; }

            /// <summary>
            /// Level and FatherId default to 0 and are written into the envelope whether set or
            /// not, so leaving them unset sends 0 for both; only Pagination is dropped when null.
            /// </summary>
            public GetGeoLevelsRQ()
            {

            }

            /// <summary>
            /// Same envelope shape as the prize request, with the session followed by level and
            /// fatherId.
            /// </summary>
            protected override string Body()
            {
                // Level and FatherId go in as their decimal text, so Level 2 and FatherId 15 give
                // a level element holding 2 and a fatherId element holding 15; the pagination
                // element follows only when Pagination is set.
                return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetGeoLevelsRequest>
                                 <fid:session>{Session}</fid:session>
                                 <fid:level>{Level}</fid:level>
                                 <fid:fatherId>{FatherId}</fid:fatherId>
                                 {(Pagination != null ? Pagination.toXMLString() : "")}
                              </fid:GetGeoLevelsRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
            }

            /// <summary>
            /// Unlike the prize parser, this one loads the reply through an XmlReader so that
            /// character checking can be turned off before mapping the reply onto GetGeoLevelsRP.
            /// </summary>
            protected override Response.GetGeoLevelsRP HandleResonde(string responseString)
            {
                // Assigned inside the using blocks so the document outlives the readers that built
                // it.
                XDocument xml;

                // With CheckCharacters false, the reader does not reject characters or character
                // references outside the range XML allows, so a reply carrying them still loads
                // where XDocument.Parse would throw.
                var settings = new XmlReaderSettings { CheckCharacters = false };
           
                // The StringReader only adapts the reply string for XmlReader.Create. Disposing it
                // after Load is fine because the whole input has been read into the tree by then.
                using (var readerWithoutIllegalChars = new System.IO.StringReader(responseString))
                {
                    // XmlReader.Create applies the settings above. Only the character check is
                    // relaxed, so a reply that is structurally malformed still throws
                    // XmlException.
                    using (var xmlReader = XmlReader.Create(readerWithoutIllegalChars, settings))            
                    {
                        // Load reads the reader to its end and builds the full tree in memory, so
                        // neither reader is needed once it returns.
                        xml = XDocument.Load(xmlReader);
                    }
                }

                // Namespace prefix for qualified lookups, built as in the prize request; reply
                // children outside this namespace are not found and count as missing.
                var ns = "{" + Settings.CUSTOMER_AREA_NS + "}";
                // The response element is matched by local name only, taking the first in document
                // order; First throws InvalidOperationException when the reply has no
                // GetGeoLevelsResponse element.
                Response.GetGeoLevelsRP response = (from x in xml.Descendants()
                                                    where x.Name.LocalName == "GetGeoLevelsResponse"
                                                    select new Response.GetGeoLevelsRP()
                                                    {
                                                        // answerCode is required and must be an integer.
                                                        // GeoLevelList takes every geoLevel element at any
                                                        // depth below the response in document order, so the
                                                        // list keeps the reply's order.
                                                        AnswerCode = Int32.Parse(x.Element(ns + "answerCode").Value),
                                                        GeoLevelList = (from xx in x.Descendants(ns + "geoLevel")
                                                                        select new GeoLevel
                                                                        {
                                                                            // Each entry needs an id that parses as Int64 and a
                                                                            // name. If either is missing, a
                                                                            // NullReferenceException aborts the whole parse
                                                                            // rather than skipping that entry.
                                                                            Id = Int64.Parse(xx.Element(ns + "id").Value),
                                                                            Name = xx.Element(ns + "name").Value,
                                                                        }).ToList(),
                                                        Pagination = (from x1 in x.Descendants()
                                                                      where x1.Name.LocalName == "pagination"
                                                                      select new Pagination
                                                                      {
                                                                          // Pagination is null when the reply has none.
                                                                          // InitLimit is capitalised, unlike the other
                                                                          // fields.
                                                                          InitLimit = Int32.Parse(x1.Element(ns + "InitLimit").Value),
                                                                          RowCount = Int32.Parse(x1.Element(ns + "rowCount").Value),
                                                                          RecordsTotal = Int32.Parse(x1.Element(ns + "recordsTotal").Value),
                                                                          ActualPage = Int32.Parse(x1.Element(ns + "actualPage").Value),
                                                                          TotalPages = Int32.Parse(x1.Element(ns + "totalPages").Value),
                                                                      }).FirstOrDefault()
                                                    }
                    ).First();

                // On success GeoLevelList is never null; Pagination is filled when the reply has one.
                return response;
            }
        }

    }
}
