/*
 * Builds the SOAP request that looks up the customers tied to a card, and turns the SOAP reply
 * into a SearchCustomerByCardRP. Body produces the envelope from SessionID, Card and an optional
 * Pagination block, and HandleResonde parses the reply text back into typed objects. Both methods
 * depend on the two namespaces in Settings: the request prefixes fid and fid1 are bound to them.
 * In the reply, the response element's own children are read in the first namespace, and every
 * customer, balance, personal-info and pagination field is read in the second. Parsing is strict:
 * most fields are read with .Value and int, long or short Parse, so one missing or malformed
 * element makes the whole reply fail rather than yielding a partial result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using WSClient.Model;
using Common;
using bravovan;
using bravovan.Model;
using WSClient.Terminal.Response;

namespace WSClient.Terminal.Request {
    /// <summary>
    /// Searches the customers that hold a card
    /// </summary>
    public class SearchCustomerByCardRQ : TerminalRQ<SearchCustomerByCardRP> {
        ///<summary>
        /// Valid card
        /// </summary>

        public string Card { get; set; }

        /// <summary>
        /// Pagination
        /// </summary>
        public Pagination Pagination { get; set; }

        /// <summary>
        /// Takes no arguments, so Card, Pagination and the inherited SessionID must be assigned on
        /// the instance before the request body is built.
        /// </summary>
        public SearchCustomerByCardRQ() : base() { }

        /// <summary>
        /// Xml message to invoke the web service
        /// </summary>
        /// <returns></returns>
        protected override string Body() {
            // Interpolates values straight into XML text, so each scalar goes through XmlText
            // first. When Pagination is null its block is left out entirely and the request
            // carries only sessionID and card.
            return
                $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.TERMINAL_AREA_NS}' xmlns:fid1='{Settings.TERMINAL_AREA_NS2}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:SearchCustomerByCardRequest>
                                 <fid:sessionID>{XmlText(SessionID)}</fid:sessionID>
                                 <fid:card>{XmlText(Card)}</fid:card>
                                 {(Pagination != null ? Pagination.toXMLString2() : "")}
                              </fid:SearchCustomerByCardRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        /// <summary>
        /// Escapes one value for use as XML element text, e.g. a card "A&amp;B&lt;1" becomes
        /// "A&amp;amp;B&amp;lt;1". Convert.ToString turns a null object into an empty string, and
        /// the ?? "" fallback covers the case where Escape still returns null, so a null Card or
        /// SessionID yields an empty element rather than a crash.
        /// </summary>
        private static string XmlText(object value) {
            // SecurityElement.Escape replaces the five XML-special characters (<, >, &, " and ')
            // with their entity forms and leaves all other text untouched.
            return SecurityElement.Escape(Convert.ToString(value)) ?? "";
        }

        /// <summary>
        /// Resonse parser
        /// </summary>
        /// <param name="responseString"></param>
        /// <returns></returns>
        protected override SearchCustomerByCardRP HandleResonde(string responseString) {
            // Holds the whole reply as an in-memory tree so the query below can walk it several
            // times at different depths.
            XDocument xmlResponse;
            // With CheckCharacters off, the reader does not reject characters that XML forbids,
            // such as control-character references, so a reply containing them still loads instead
            // of throwing.
            var xmlReaderSettings = new XmlReaderSettings {
                CheckCharacters = false
            };
            // Both readers are disposed when the block ends. XDocument.Load has already copied
            // everything into the tree by then, so xmlResponse stays usable afterwards.
            using (var str = new StringReader(responseString))
            using (var body = XmlReader.Create(str, xmlReaderSettings)) {
                // Throws XmlException if the reply is not well-formed XML, which ends the call
                // before any field is read.
                xmlResponse = XDocument.Load(body);
            }
            // Wraps the namespace in braces to form the expanded-name prefix that LINQ to XML
            // understands. Appending a local name such as "answerCode" gives
            // "{namespace}answerCode", which converts implicitly to an XName in that namespace.
            string url = "{" + Settings.TERMINAL_AREA_NS + "}";
            // Second expanded-name prefix, used for every field nested inside the customer list,
            // the balance data, the personal info and the pagination block.
            string url2 = "{" + Settings.TERMINAL_AREA_NS2 + "}";
            // Finds the response element by local name alone, whatever its namespace or depth, and
            // maps it to one result object. The closing First() takes the first match in document
            // order and throws InvalidOperationException if the reply has no
            // SearchCustomerByCardResponse element.
            return
                (from x in xmlResponse.Descendants()
                 where x.Name.LocalName == "SearchCustomerByCardResponse"
                 select new SearchCustomerByCardRP {
                     // answerCode must be a direct child in the first namespace holding an
                     // integer. If it is absent, .Value on null throws, and if its text is not a
                     // number, int.Parse throws. The customer list is built only when a
                     // customerList child exists in that same namespace; otherwise an empty list
                     // is returned.
                     AnswerCode = int.Parse(x.Element(url + "answerCode").Value),
                     CustomerList = x.Element(url + "customerList") != null ? (from x1 in x.Descendants()
                                                                               where x1.Name.LocalName == "customerList"
                                                                               select new CustomerTerminal {
                                                                                   // Each customerList element found at any depth under
                                                                                   // the response, matched by local name, becomes one
                                                                                   // CustomerTerminal. Numeric ids go through
                                                                                   // long.Parse and so must be present and within
                                                                                   // range; card, garrotorCode and issuedDate are kept
                                                                                   // as the raw element text.
                                                                                   Id = long.Parse(x1.Element(url2 + "id").Value),
                                                                                   CampaignId = long.Parse(x1.Element(url2 + "campaignId").Value),
                                                                                   Card = x1.Element(url2 + "card").Value,
                                                                                   Status = short.Parse(x1.Element(url2 + "status").Value),
                                                                                   GarrotorCode = x1.Element(url2 + "garrotorCode").Value,
                                                                                   ParentCustomerId = long.Parse(x1.Element(url2 + "parentCustomerId").Value),
                                                                                   MlmCustomerId = long.Parse(x1.Element(url2 + "mlmCustomerId").Value),
                                                                                   ZoneId = long.Parse(x1.Element(url2 + "zoneId").Value),
                                                                                   ZoneForeignId = long.Parse(x1.Element(url2 + "zoneForeignId").Value),
                                                                                   Customer_area_status = int.Parse(x1.Element(url2 + "customer_area_status").Value),
                                                                                   TotalExchangedPrizes = int.Parse(x1.Element(url2 + "totalExchangedPrizes").Value),
                                                                                   IssuedDate = x1.Element(url2 + "issuedDate").Value,
                                                                                   BalanceData = (from x2 in x1.Descendants()
                                                                                                  where x2.Name.LocalName == "balanceData"
                                                                                                  select new CustomerBalanceTerminal {
                                                                                                      // BalanceData takes the first balanceData found
                                                                                                      // anywhere under this customer and throws if there
                                                                                                      // is none. Every count field must parse as an
                                                                                                      // integer. pointsToExpire is the only optional field
                                                                                                      // here: when that element is missing, PointsToExpire
                                                                                                      // is set to 0.0 instead of failing.
                                                                                                      Category = int.Parse(x2.Element(url2 + "category").Value),
                                                                                                      Status = short.Parse(x2.Element(url2 + "status").Value),
                                                                                                      CardType = short.Parse(x2.Element(url2 + "cardType").Value),
                                                                                                      PointsCharged = Utilities.ConvertDouble(x2.Element(url2 + "pointsCharged").Value),
                                                                                                      PointsUsed = Utilities.ConvertDouble(x2.Element(url2 + "pointsUsed").Value),
                                                                                                      CreditsCharged = Utilities.ConvertDouble(x2.Element(url2 + "creditsCharged").Value),
                                                                                                      CreditsUsed = Utilities.ConvertDouble(x2.Element(url2 + "creditsUsed").Value),
                                                                                                      CreditsGiftCharged = Utilities.ConvertDouble(x2.Element(url2 + "creditsGiftCharged").Value),
                                                                                                      CreditsGiftUsed = Utilities.ConvertDouble(x2.Element(url2 + "creditsGiftUsed").Value),
                                                                                                      RechargesCard = Utilities.ConvertDouble(x2.Element(url2 + "rechargesCard").Value),
                                                                                                      UsesCard = short.Parse(x2.Element(url2 + "usesCard").Value),
                                                                                                      Balance_points = Utilities.ConvertDouble(x2.Element(url2 + "balance_points").Value),
                                                                                                      Balance_credits = Utilities.ConvertDouble(x2.Element(url2 + "balance_credits").Value),
                                                                                                      Balance_gift_credits = Utilities.ConvertDouble(x2.Element(url2 + "balance_gift_credits").Value),
                                                                                                      Total_money_in_sale = Utilities.ConvertDouble(x2.Element(url2 + "total_money_in_sale").Value),
                                                                                                      Paid_money_in_sale = Utilities.ConvertDouble(x2.Element(url2 + "paid_money_in_sale").Value),
                                                                                                      PointsChargedCount = int.Parse(x2.Element(url2 + "pointsChargedCount").Value),
                                                                                                      PointsUsedCount = int.Parse(x2.Element(url2 + "pointsUsedCount").Value),
                                                                                                      creditsUsedCount = int.Parse(x2.Element(url2 + "creditsUsedCount").Value),
                                                                                                      creditsGiftUsedCount = int.Parse(x2.Element(url2 + "creditsGiftUsedCount").Value),
                                                                                                      PointsToExpire = x2.Elements(url2 + "pointsToExpire").Any() ? Utilities.ConvertDouble(x2.Element(url2 + "pointsToExpire").Value) : 0.0,
                                                                                                      ExpiredPoints = Utilities.ConvertDouble(x2.Element(url2 + "expiredPoints").Value),
                                                                                                      PointsToMoney = Utilities.ConvertDouble(x2.Element(url2 + "pointsToMoney").Value)
                                                                                                  }).First(),
                                                                                   PersonalInfo = (from x2 in x1.Descendants()
                                                                                                   where x2.Name.LocalName == "personalInfo"
                                                                                                   select new CustomerPersonalInfo {
                                                                                                       // PersonalInfo is built from the first personalInfo
                                                                                                       // under this customer and is required in the same
                                                                                                       // way. Text fields are copied verbatim, so an
                                                                                                       // element that is present but empty yields "", while
                                                                                                       // a missing one throws. The birthdate text is handed
                                                                                                       // to Utilities.ParseDate for conversion.
                                                                                                       IdentityCard = x2.Element(url2 + "identityCard").Value,
                                                                                                       Name = x2.Element(url2 + "name").Value,
                                                                                                       Surname = x2.Element(url2 + "surname").Value,
                                                                                                       Gender = x2.Element(url2 + "gender").Value,
                                                                                                       Birthdate = Utilities.ParseDate(x2.Element(url2 + "birthdate").Value),
                                                                                                       Notes = x2.Element(url2 + "notes").Value,
                                                                                                       UserName = x2.Element(url2 + "userName").Value,
                                                                                                       Privacy = (from x3 in x2.Descendants()
                                                                                                                  where x3.Name.LocalName == "privacy"
                                                                                                                  select new PersonalInfoPrivacy {
                                                                                                                      // Privacy uses the first privacy element inside
                                                                                                                      // personalInfo. Each boolean is true only when the
                                                                                                                      // text is exactly "true", so values such as "True"
                                                                                                                      // or "1" come out as false. Flags must fit a short.
                                                                                                                      Flags = short.Parse(x3.Element(url2 + "flags").Value),
                                                                                                                      UsedForPromotions = x3.Element(url2 + "usedForPromotions").Value == "true",
                                                                                                                      UsedForStatistics = x3.Element(url2 + "usedForStatistics").Value == "true",
                                                                                                                      UsedByOthers = x3.Element(url2 + "usedByOthers").Value == "true",
                                                                                                                      CanGetCurrentLocation = x3.Element(url2 + "canGetCurrentLocation").Value == "true",
                                                                                                                      CanComunicaVerification = x3.Element(url2 + "canComunicaVerification").Value == "true"
                                                                                                                  }).First(),
                                                                                                       MailContactData = x2.Element(url2 + "mailContactData").Value,
                                                                                                       MobileContactData = x2.Element(url2 + "mobileContactData").Value,
                                                                                                       TelephoneContactData = x2.Element(url2 + "telephoneContactData").Value,
                                                                                                       FaxContactData = x2.Element(url2 + "faxContactData").Value,
                                                                                                       Address = x2.Element(url2 + "address").Value,
                                                                                                       AddressNumber = x2.Element(url2 + "addressNumber").Value,
                                                                                                       AddressPrefix = x2.Element(url2 + "addressPrefix").Value,
                                                                                                       Zip = x2.Element(url2 + "zip").Value,
                                                                                                       Country = long.Parse(x2.Element(url2 + "country").Value),
                                                                                                       GeoLevel1 = long.Parse(x2.Element(url2 + "geoLevel1").Value),
                                                                                                       GeoLevel2 = long.Parse(x2.Element(url2 + "geoLevel2").Value),
                                                                                                       GeoLevel3 = long.Parse(x2.Element(url2 + "geoLevel3").Value),
                                                                                                       GeoLevel4 = long.Parse(x2.Element(url2 + "geoLevel4").Value),
                                                                                                       GeoLevel5 = long.Parse(x2.Element(url2 + "geoLevel5").Value),
                                                                                                       FacebookId = x2.Element(url2 + "facebookId").Value,
                                                                                                       TwitterId = x2.Element(url2 + "twitterId").Value,
                                                                                                       InstagramId = x2.Element(url2 + "instagramId").Value,
                                                                                                       YoutubeId = x2.Element(url2 + "youtubeId").Value,
                                                                                                       InterestArea = (from x3 in x2.Descendants(url2 + "interestAreas")
                                                                                                                       select new PersonalInfoInterestArea {
                                                                                                                           // Descendants with a full XName matches
                                                                                                                           // interestAreas at any depth inside personalInfo in
                                                                                                                           // the second namespace. If there are none, the list
                                                                                                                           // is empty rather than null, and each entry needs an
                                                                                                                           // id that parses as long.
                                                                                                                           Id = long.Parse(x3.Element(url2 + "id").Value),
                                                                                                                           Active = x3.Element(url2 + "active").Value == "true"
                                                                                                                       }).ToList(),
                                                                                                       DynamicFieldList = (from x3 in x2.Descendants(url2 + "customerDynamicFields")
                                                                                                                           select new PersonalInfoDynamicField {
                                                                                                                               // Dynamic fields follow the same pattern as interest
                                                                                                                               // areas: any number of them, possibly zero, each
                                                                                                                               // with an id that parses as long and a value kept as
                                                                                                                               // raw text.
                                                                                                                               Id = long.Parse(x3.Element(url2 + "id").Value),
                                                                                                                               Value = x3.Element(url2 + "value").Value
                                                                                                                           }).ToList()
                                                                                                   }).First()
                                                                               }).ToList() : new List<CustomerTerminal>(),
                     Pagination = (from x1 in x.Descendants()
                                   where x1.Name.LocalName == "pagination"
                                   select new Pagination {
                                       // A reply with no pagination element leaves Pagination
                                       // null. The search covers the whole response subtree, so the first
                                       // pagination element in document order is the one read, and
                                       // all five counters must parse as int.
                                       InitLimit = int.Parse(x1.Element(url2 + "initLimit").Value),
                                       RowCount = int.Parse(x1.Element(url2 + "rowCount").Value),
                                       RecordsTotal = int.Parse(x1.Element(url2 + "recordsTotal").Value),
                                       ActualPage = int.Parse(x1.Element(url2 + "actualPage").Value),
                                       TotalPages = int.Parse(x1.Element(url2 + "totalPages").Value)
                                   }).FirstOrDefault()
                 }).First();
        }
    }
}
