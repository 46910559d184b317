/*
 * Builds a SOAP request that searches customers by identity card, and turns the SOAP reply into a
 * SearchCustomerByIdentityCardRP. Body writes the envelope from the session ID, the identity card
 * and an optional pagination fragment, escaping the two text values through EscapeXml.
 * HandleResonde loads the reply into an XDocument and maps the first
 * SearchCustomerByIdentityCardResponse element, with every customerList below it, into model
 * objects with nested balance, personal info and privacy data. Both methods override TerminalRQ,
 * and the parser expects the same two Settings namespaces that the request declares.
 */
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using WSClient.Model;
using WSClient.Terminal.Response;
using bravovan;
using bravovan.Model;

namespace WSClient.Terminal.Request
{
   /// <summary>
   /// The generic argument ties this request to the response type that HandleResonde returns.
   /// </summary>
   public class SearchCustomerByIdentityCardRQ : TerminalRQ<SearchCustomerByIdentityCardRP>
   {
      /// <summary>
      /// The card is escaped before it goes into the envelope, so "A&amp;B" is sent as
      /// "A&amp;amp;B". A null card yields an empty identityCard element.
      /// </summary>
      public string IdentityCard { get; set; }
      /// <summary>
      /// When this is null the pagination fragment is left out entirely, because the
      /// null-conditional call gives null and interpolation writes null as an empty string.
      /// </summary>
      public Pagination Pagination { get; set; }
      public SearchCustomerByIdentityCardRQ() : base()
      { }

      /// <summary>
      /// Attribute values use single quotes, so the verbatim interpolated string needs no doubled
      /// quotes.
      /// </summary>
      protected override string Body()
      {
         // The fid1 prefix is not used by the elements written here, but its declaration is in
         // scope for the inserted pagination fragment. That fragment is inserted unescaped, so it
         // must already be well-formed XML.
         return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.TERMINAL_AREA_NS}' xmlns:fid1='{Settings.TERMINAL_AREA_NS2}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:SearchCustomerByIdentityCardRequest>
                                 <fid:sessionID>{EscapeXml(SessionID)}</fid:sessionID>
                                 <fid:identityCard>{EscapeXml(IdentityCard)}</fid:identityCard>
                                 {Pagination?.toXMLString2()}
                              </fid:SearchCustomerByIdentityCardRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
      }

      /// <summary>
      /// SecurityElement.Escape replaces &lt;, &gt;, &amp;, " and ' with entity references. Any
      /// object is accepted and its ToString text is used. A null value passes through as null,
      /// which Body writes as nothing.
      /// </summary>
      private static string EscapeXml(object value)
      {
         return SecurityElement.Escape(value?.ToString());
      }

      /// <summary>
      /// No exception is caught here, so every failure reaches the caller. With no response
      /// element, First throws InvalidOperationException. A missing required child makes Element
      /// return null, so reading Value throws NullReferenceException. Empty or non-numeric text
      /// makes Parse throw FormatException.
      /// </summary>
      protected override SearchCustomerByIdentityCardRP HandleResonde(string responseString)
      {
         XDocument doc;
         // With CheckCharacters off, the reader accepts characters outside the XML character range
         // instead of failing the load.
         XmlReaderSettings settings = new XmlReaderSettings { CheckCharacters = false };
         using (var stringReader = new System.IO.StringReader(responseString))
         using (var xmlReader = XmlReader.Create(stringReader, settings))
         {
            // The whole reply is in memory before the readers are disposed, so the query below
            // works on the document alone.
            doc = XDocument.Load(xmlReader);
         }

         // The braces form expanded names: "{ns}" + "answerCode" converts implicitly to an XName
         // in that namespace. Response-level elements use the first namespace, and all customer
         // data uses the second.
         var ns = "{" + Settings.TERMINAL_AREA_NS + "}";
         var ns2 = "{" + Settings.TERMINAL_AREA_NS2 + "}";
         // Container elements are found by local name only, whatever their prefix and at any
         // depth, while their children must match the exact namespace. Only the first matching
         // response element is used.
         return (from x in doc.Descendants()
                 where x.Name.LocalName == "SearchCustomerByIdentityCardResponse"
                 select new SearchCustomerByIdentityCardRP
                 {
                    // answerCode must be a direct child of the response element. CustomerList
                    // gathers every customerList descendant; with none, the list is empty, not
                    // null. ToList runs the inner queries at once, so parse errors surface inside
                    // this method.
                    AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                    CustomerList = (from x1 in x.Descendants()
                                    where x1.Name.LocalName == "customerList"
                                    select new CustomerTerminal
                                    {
                                       // IssuedDate is kept as raw text. BalanceData and
                                       // PersonalInfo each take the first matching descendant of
                                       // this customer, so a customer missing either one throws
                                       // InvalidOperationException.
                                       Id = long.Parse(x1.Element(ns2 + "id").Value),
                                       CampaignId = long.Parse(x1.Element(ns2 + "campaignId").Value),
                                       Card = x1.Element(ns2 + "card").Value,
                                       Status = short.Parse(x1.Element(ns2 + "status").Value),
                                       GarrotorCode = x1.Element(ns2 + "garrotorCode").Value,
                                       ParentCustomerId = long.Parse(x1.Element(ns2 + "parentCustomerId").Value),
                                       MlmCustomerId = long.Parse(x1.Element(ns2 + "mlmCustomerId").Value),
                                       ZoneId = long.Parse(x1.Element(ns2 + "zoneId").Value),
                                       ZoneForeignId = long.Parse(x1.Element(ns2 + "zoneForeignId").Value),
                                       Customer_area_status = int.Parse(x1.Element(ns2 + "customer_area_status").Value),
                                       TotalExchangedPrizes = int.Parse(x1.Element(ns2 + "totalExchangedPrizes").Value),
                                       IssuedDate = x1.Element(ns2 + "issuedDate").Value,
                                       BalanceData = (from x2 in x1.Descendants()
                                                      where x2.Name.LocalName == "balanceData"
                                                      select new CustomerBalanceTerminal
                                                      {
                                                         // Only pointsToExpire is optional: it becomes 0 when
                                                         // that element is absent, and every other balance
                                                         // field must be present. Amounts go through
                                                         // Common.Utilities.ConvertDouble, and counts go
                                                         // through int.Parse or short.Parse.
                                                         Category = int.Parse(x2.Element(ns2 + "category").Value),
                                                         Status = short.Parse(x2.Element(ns2 + "status").Value),
                                                         CardType = short.Parse(x2.Element(ns2 + "cardType").Value),
                                                         PointsCharged = Common.Utilities.ConvertDouble(x2.Element(ns2 + "pointsCharged").Value),
                                                         PointsUsed = Common.Utilities.ConvertDouble(x2.Element(ns2 + "pointsUsed").Value),
                                                         CreditsCharged = Common.Utilities.ConvertDouble(x2.Element(ns2 + "creditsCharged").Value),
                                                         CreditsUsed = Common.Utilities.ConvertDouble(x2.Element(ns2 + "creditsUsed").Value),
                                                         CreditsGiftCharged = Common.Utilities.ConvertDouble(x2.Element(ns2 + "creditsGiftCharged").Value),
                                                         CreditsGiftUsed = Common.Utilities.ConvertDouble(x2.Element(ns2 + "creditsGiftUsed").Value),
                                                         RechargesCard = Common.Utilities.ConvertDouble(x2.Element(ns2 + "rechargesCard").Value),
                                                         UsesCard = short.Parse(x2.Element(ns2 + "usesCard").Value),
                                                         Balance_points = Common.Utilities.ConvertDouble(x2.Element(ns2 + "balance_points").Value),
                                                         Balance_credits = Common.Utilities.ConvertDouble(x2.Element(ns2 + "balance_credits").Value),
                                                         Balance_gift_credits = Common.Utilities.ConvertDouble(x2.Element(ns2 + "balance_gift_credits").Value),
                                                         Total_money_in_sale = Common.Utilities.ConvertDouble(x2.Element(ns2 + "total_money_in_sale").Value),
                                                         Paid_money_in_sale = Common.Utilities.ConvertDouble(x2.Element(ns2 + "paid_money_in_sale").Value),
                                                         PointsChargedCount = int.Parse(x2.Element(ns2 + "pointsChargedCount").Value),
                                                         PointsUsedCount = int.Parse(x2.Element(ns2 + "pointsUsedCount").Value),
                                                         creditsUsedCount = int.Parse(x2.Element(ns2 + "creditsUsedCount").Value),
                                                         creditsGiftUsedCount = int.Parse(x2.Element(ns2 + "creditsGiftUsedCount").Value),
                                                         PointsToExpire = x2.Elements(ns2 + "pointsToExpire").Any() ? Common.Utilities.ConvertDouble(x2.Element(ns2 + "pointsToExpire").Value) : 0,
                                                         ExpiredPoints = Common.Utilities.ConvertDouble(x2.Element(ns2 + "expiredPoints").Value),
                                                         PointsToMoney = Common.Utilities.ConvertDouble(x2.Element(ns2 + "pointsToMoney").Value)
                                                      }).First(),
                                       PersonalInfo = (from x2 in x1.Descendants()
                                                       where x2.Name.LocalName == "personalInfo"
                                                       select new CustomerPersonalInfo
                                                       {
                                                          // An empty birthdate element gives a null Birthdate,
                                                          // and any other text goes through
                                                          // Common.Utilities.ParseDate; the element itself
                                                          // must still exist. Country and the five geo levels
                                                          // must parse as long.
                                                          IdentityCard = x2.Element(ns2 + "identityCard").Value,
                                                          Name = x2.Element(ns2 + "name").Value,
                                                          Surname = x2.Element(ns2 + "surname").Value,
                                                          Birthdate = !string.IsNullOrEmpty(x2.Element(ns2 + "birthdate").Value) ? Common.Utilities.ParseDate(x2.Element(ns2 + "birthdate").Value) : (System.DateTime?)null,
                                                          Gender = x2.Element(ns2 + "gender").Value,
                                                          Notes = x2.Element(ns2 + "notes").Value,
                                                          UserName = x2.Element(ns2 + "userName").Value,
                                                          Privacy = (from x3 in x2.Descendants()
                                                                     where x3.Name.LocalName == "privacy"
                                                                     select new PersonalInfoPrivacy
                                                                     {
                                                                        // Each boolean is true only for the exact text
                                                                        // "true", so "True" or "1" gives false.
                                                                        Flags = short.Parse(x3.Element(ns2 + "flags").Value),
                                                                        UsedForPromotions = x3.Element(ns2 + "usedForPromotions").Value == "true",
                                                                        UsedForStatistics = x3.Element(ns2 + "usedForStatistics").Value == "true",
                                                                        UsedByOthers = x3.Element(ns2 + "usedByOthers").Value == "true",
                                                                        CanGetCurrentLocation = x3.Element(ns2 + "canGetCurrentLocation").Value == "true",
                                                                        CanComunicaVerification = x3.Element(ns2 + "canComunicaVerification").Value == "true",
                                                                     }).First(),
                                                          MailContactData = x2.Element(ns2 + "mailContactData").Value,
                                                          MobileContactData = x2.Element(ns2 + "mobileContactData").Value,
                                                          TelephoneContactData = x2.Element(ns2 + "telephoneContactData").Value,
                                                          FaxContactData = x2.Element(ns2 + "faxContactData").Value,
                                                          Address = x2.Element(ns2 + "address").Value,
                                                          AddressNumber = x2.Element(ns2 + "addressNumber").Value,
                                                          AddressPrefix = x2.Element(ns2 + "addressPrefix").Value,
                                                          Zip = x2.Element(ns2 + "zip").Value,
                                                          Country = long.Parse(x2.Element(ns2 + "country").Value),
                                                          GeoLevel1 = long.Parse(x2.Element(ns2 + "geoLevel1").Value),
                                                          GeoLevel2 = long.Parse(x2.Element(ns2 + "geoLevel2").Value),
                                                          GeoLevel3 = long.Parse(x2.Element(ns2 + "geoLevel3").Value),
                                                          GeoLevel4 = long.Parse(x2.Element(ns2 + "geoLevel4").Value),
                                                          GeoLevel5 = long.Parse(x2.Element(ns2 + "geoLevel5").Value),
                                                          FacebookId = x2.Element(ns2 + "facebookId").Value,
                                                          TwitterId = x2.Element(ns2 + "twitterId").Value,
                                                          InstagramId = x2.Element(ns2 + "instagramId").Value,
                                                          YoutubeId = x2.Element(ns2 + "youtubeId").Value,
                                                          DynamicFieldList = (from x3 in x2.Descendants(ns2 + "customerDynamicFields")
                                                                              select new PersonalInfoDynamicField
                                                                              {
                                                                                 // Unlike the other lookups, dynamic fields and
                                                                                 // interest areas are matched by full namespaced
                                                                                 // name, at any depth under personalInfo. When none
                                                                                 // are found, the list is empty.
                                                                                 Id = long.Parse(x3.Element(ns2 + "id").Value),
                                                                                 Value = x3.Element(ns2 + "value").Value,
                                                                              }).ToList(),
                                                          InterestArea = (from x3 in x2.Descendants(ns2 + "interestAreas")
                                                                          select new PersonalInfoInterestArea
                                                                          {
                                                                             // Active uses the same exact "true" comparison as
                                                                             // the privacy flags.
                                                                             Id = long.Parse(x3.Element(ns2 + "id").Value),
                                                                             Active = x3.Element(ns2 + "active").Value == "true"
                                                                          }).ToList(),
                                                       }).First()
                                    }).ToList()
                 }).First();
      }
   }
}
