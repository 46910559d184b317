/*
 * Builds a SOAP login request for the customer area and turns the SOAP reply into a LoginRP
 * object. Body renders the envelope from the request properties. HandleResonde loads the response
 * text into an XDocument and projects the single LoginResponse element into a LoginRP holding a
 * Customer and a CustomerCampaign. Field values are read by namespace-qualified names built from
 * Settings.CUSTOMER_AREA_NS, while the container elements are found by local name only. Both
 * methods are protected overrides, so the CustomerAreaRQ base decides when they are called.
 */
using bravovan.CustomerArea.Response;
using bravovan.Model;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using WSClient.Model.Enum;

namespace bravovan.CustomerArea.Request
{
    /// <summary>
    /// A login call whose typed result is LoginRP; the generic argument ties this request to the
    /// response type HandleResonde must return.
    /// </summary>
    public class LoginRQ : CustomerAreaRQ<LoginRP>
    {
        /// <summary>
        /// Sent escaped inside fid:username; a null value becomes an empty element.
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// Sent escaped inside fid:password, the same way as Username.
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Written as its underlying integer, so an enum member whose value is 2 is sent as
        /// &lt;fid:deviceType&gt;2&lt;/fid:deviceType&gt;.
        /// </summary>
        public DeviceType DeviceType { get; set; }
        /// <summary>
        /// Optional: when null, the whole fid:versionFW element is left out of the envelope, not
        /// sent empty.
        /// </summary>
        public string VersionFW { get; set; }
        /// <summary>
        /// Kept as a string and sent escaped as it is, so the caller supplies the exact text the
        /// service expects.
        /// </summary>
        public string RememberMe { get; set; }

        /// <summary>
        /// Adds no setup of its own; every field is left at its default until the caller sets it.
        /// </summary>
        public LoginRQ() : base()
        {

        }
      
        /// <summary>
        /// Returns the full SOAP envelope as one string, with the fid prefix bound to
        /// Settings.CUSTOMER_AREA_NS so the service sees the login elements in its namespace.
        /// </summary>
        protected override string Body()
        {
            // SecurityElement.Escape replaces <, >, &, quote and apostrophe with entities, so a
            // password such as a<b&c cannot break the XML. Escape returns null for null input, and
            // interpolation turns that into an empty element. VersionFW is the only value whose
            // element depends on null, through the conditional expression.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                <soapenv:Header/>
                <soapenv:Body>
                <fid:LoginRequest>
                    <fid:session>{Session}</fid:session>
                    <fid:username>{SecurityElement.Escape(Username)}</fid:username>
                    <fid:password>{SecurityElement.Escape(Password)}</fid:password>
                    <fid:deviceType>{(int)DeviceType}</fid:deviceType>
                    {(VersionFW != null ? "<fid:versionFW>" + SecurityElement.Escape(VersionFW) + "</fid:versionFW>" : "")}
                    <fid:rememberMe>{SecurityElement.Escape(RememberMe)}</fid:rememberMe>
                </fid:LoginRequest>
             </soapenv:Body>
           </soapenv:Envelope>";
        }

        /// <summary>
        /// Parses the SOAP response and maps it field by field. Any element read with int.Parse or
        /// short.Parse must be present and numeric: a missing element passes null and throws
        /// ArgumentNullException, and text such as "abc" throws FormatException. Longs, doubles and
        /// dates go through the Common.Utilities helpers instead.
        /// </summary>
        protected override LoginRP HandleResonde(string responseString)  
        {
            // Assigned inside the using block so the readers can be disposed before the document
            // is queried.
            XDocument doc;
            // Relaxes the reader's character checking, so character content that a default
            // XmlReader would reject does not stop the load.
            var xmlSettings = new XmlReaderSettings { CheckCharacters = false };   
            // XDocument.Load(string) would not accept these settings, so the text is wrapped in a
            // StringReader and an XmlReader built with them.
            using (var stringReader = new StringReader(responseString))
            using (var xmlReader = XmlReader.Create(stringReader, xmlSettings))      
            {
                // The whole response is loaded into memory here; all later queries run on this
                // tree after the readers are closed.
                doc = XDocument.Load(xmlReader);
            }
            // Produces "{namespace}" so that ns + "answerCode" forms an expanded name. For a
            // namespace urn:x this gives "{urn:x}answerCode", which converts implicitly to an
            // XName in that namespace. Element lookups with it match only that namespace, while
            // the Where clauses that compare LocalName ignore namespace.
            var ns = $"{{{Settings.CUSTOMER_AREA_NS}}}";
            // Searches every depth, so LoginResponse is found inside the SOAP Body whatever its
            // prefix or namespace. First() on the outer query and on customer, flags, privacy and
            // campaign throws InvalidOperationException when the element is absent. customer and
            // campaign must be direct children of LoginResponse because they are found with
            // Elements(). Flags are found with Descendants(), which matches both the outer flags
            // element and its inner flags child; document order puts the outer one first, so
            // First() picks it. Each boolean is true only for the exact text "true": "True", "1"
            // or a missing element all give false.
            return doc.Descendants().Where(x => x.Name.LocalName == "LoginResponse").Select(x => new LoginRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),
                
                Customer = x.Elements().Where(x1 => x1.Name.LocalName == "customer").Select(x1 => new Customer
                {
                    Id = Common.Utilities.SaveInt64(x1.Element(ns + "id")?.Value),
                    Card = x1.Element(ns + "card")?.Value,
                    Status = short.Parse(x1.Element(ns + "status")?.Value),
                    GarrotorCode = x1.Element(ns + "garrotorCode")?.Value,
                    ParentCustomerId = Common.Utilities.SaveInt64(x1.Element(ns + "parentCustomerId")?.Value),
                    ZoneId = Common.Utilities.SaveInt64(x1.Element(ns + "zoneId")?.Value),
                    TotalExchangedPrizes = int.Parse(x1.Element(ns + "totalExchangedPrizes")?.Value),
                    IdentityCard = x1.Element(ns + "identityCard")?.Value,
                    Category = x1.Element(ns + "category")?.Value,
                    Name = x1.Element(ns + "name")?.Value,
                    Surname = x1.Element(ns + "surname")?.Value,
                    Gender = x1.Element(ns + "gender")?.Value,
                    UserName = x1.Element(ns + "userName")?.Value,
                    Pincode = x1.Element(ns + "pincode")?.Value,
                    Birthdate = Common.Utilities.ParseDate(x1.Element(ns + "birthdate")?.Value),
                    Expiration = Common.Utilities.ParseDate(x1.Element(ns + "expiration")?.Value),

                    Flags = x1.Descendants().Where(x2 => x2.Name.LocalName == "flags").Select(x2 => new CustomerLoginFlags
                    {
                        Flags = x2.Element(ns + "flags")?.Value,
                        ActivatedFromPointsCharge = x2.Element(ns + "activatedFromPointsCharge")?.Value == "true",
                        NameChanged = x2.Element(ns + "nameChanged")?.Value == "true",
                        FailCardActivation = x2.Element(ns + "failCardActivation")?.Value == "true",
                        MigratedFromValteVik1 = x2.Element(ns + "migratedFromValteVik1")?.Value == "true",
                        MigratedFromValteVik2 = x2.Element(ns + "migratedFromValteVik2")?.Value == "true",
                        FatherExtension = x2.Element(ns + "fatherExtension")?.Value == "true",
                        ActivatedOfflineWithoutPoints = x2.Element(ns + "activatedOfflineWithoutPoints")?.Value == "true",
                        Merged = x2.Element(ns + "merged")?.Value == "true",
                        Imported = x2.Element(ns + "imported")?.Value == "true",
                        WonPointsByCompleteAllData = x2.Element(ns + "wonPointsByCompleteAllData")?.Value == "true",
                        DecrementCardStockByImport = x2.Element(ns + "decrementCardStockByImport")?.Value == "true",
                        NotGivePointsOnActivationFromExternalComponent = x2.Element(ns + "notGivePointsOnActivationFromExternalComponent")?.Value == "true"
                    }).First(),
                    Privacy = x1.Descendants().Where(x2 => x2.Name.LocalName == "privacy").Select(x2 => new CustomerLoginPrivacy
                    {
                        UsedByGral = x2.Element(ns + "usedByGral")?.Value == "true",
                        UsedByOthers = x2.Element(ns + "usedByOthers")?.Value == "true",
                        UsedForPromotions = x2.Element(ns + "usedForPromotions")?.Value == "true",
                        UsedForStatistics = x2.Element(ns + "usedForStatistics")?.Value == "true"
                    }).First(),
                    CardType = int.Parse(x1.Element(ns + "cardType")?.Value),
                    LanguageId = Common.Utilities.SaveInt64(x1.Element(ns + "languageId")?.Value),
                    PointsCharged = Common.Utilities.ConvertDouble(x1.Element(ns + "pointsCharged")?.Value),
                    PointsChargedCount = Common.Utilities.ConvertDouble(x1.Element(ns + "pointsChargedCount")?.Value),
                    PointsUsed = Common.Utilities.ConvertDouble(x1.Element(ns + "pointsUsed")?.Value),
                    PointsUsedCount = Common.Utilities.ConvertDouble(x1.Element(ns + "pointsUsedCount")?.Value),
                    PointsStatusCharged = Common.Utilities.ConvertDouble(x1.Element(ns + "pointsStatusCharged")?.Value),
                    PointsMLMCharged = Common.Utilities.ConvertDouble(x1.Element(ns + "pointsMLMCharged")?.Value),
                    PointsStatusUsed = Common.Utilities.ConvertDouble(x1.Element(ns + "pointsStatusUsed")?.Value),
                    PointsMLMUsed = Common.Utilities.ConvertDouble(x1.Element(ns + "pointsMLMUsed")?.Value),
                    CreditsCharged = Common.Utilities.ConvertDouble(x1.Element(ns + "creditsCharged")?.Value),
                    CreditsUsed = Common.Utilities.ConvertDouble(x1.Element(ns + "creditsUsed")?.Value),
                    CreditsGiftCharged = Common.Utilities.ConvertDouble(x1.Element(ns + "creditsGiftCharged")?.Value),
                    RechargesCard = int.Parse(x1.Element(ns + "rechargesCard")?.Value),
                    UsesCard = int.Parse(x1.Element(ns + "usesCard")?.Value),
                    LastMovement = Common.Utilities.ParseDate(x1.Element(ns + "lastMovement")?.Value),
                    MailContactData = x1.Element(ns + "mailContactData")?.Value,
                    MobileContactData = x1.Element(ns + "mobileContactData")?.Value,
                    TelephoneContactData = x1.Element(ns + "telephoneContactData")?.Value,
                    FaxContactData = x1.Element(ns + "faxContactData")?.Value,
                    Address = x1.Element(ns + "address")?.Value,
                    AddressNumber = x1.Element(ns + "addressNumber")?.Value,
                    AddressPrefix = x1.Element(ns + "addressPrefix")?.Value,
                    Zip = x1.Element(ns + "zip")?.Value,
                    PercentajePointsParentCustomer = Common.Utilities.ConvertDouble(x1.Element(ns + "percentajePointsParentCustomer")?.Value),
                    PercentajeCreditsParentCustomer = Common.Utilities.ConvertDouble(x1.Element(ns + "percentajeCreditsParentCustomer")?.Value),
                    Geo_lat = Common.Utilities.ConvertDouble(x1.Element(ns + "geo_lat")?.Value),
                    Geo_long = Common.Utilities.ConvertDouble(x1.Element(ns + "geo_long")?.Value),
                    Country = Common.Utilities.SaveInt64(x1.Element(ns + "country")?.Value),
                    GeoLevel1 = Common.Utilities.SaveInt64(x1.Element(ns + "geoLevel1")?.Value),
                    GeoLevel2 = Common.Utilities.SaveInt64(x1.Element(ns + "geoLevel2")?.Value),
                    GeoLevel3 = Common.Utilities.SaveInt64(x1.Element(ns + "geoLevel3")?.Value),
                    GeoLevel4 = Common.Utilities.SaveInt64(x1.Element(ns + "geoLevel4")?.Value),
                    GeoLevel5 = Common.Utilities.SaveInt64(x1.Element(ns + "geoLevel5")?.Value),
                    Balance_points = Common.Utilities.ConvertDouble(x1.Element(ns + "balance_points")?.Value),
                    Balance_credits = Common.Utilities.ConvertDouble(x1.Element(ns + "balance_credits")?.Value),
                    Balance_status_points = Common.Utilities.ConvertDouble(x1.Element(ns + "balance_status_points")?.Value),
                    PointsToExpire = Common.Utilities.ConvertDouble(x1.Element(ns + "pointsToExpire")?.Value),
                    ExpiredPoints = Common.Utilities.ConvertDouble(x1.Element(ns + "expiredPoints")?.Value),
                    Customer_area_status = short.Parse(x1.Element(ns + "customer_area_status")?.Value),
                    TotalMoneyInSale = Common.Utilities.ConvertDouble(x1.Element(ns + "totalMoneyInSale")?.Value),
                    PaidMoneyInSale = Common.Utilities.ConvertDouble(x1.Element(ns + "paidMoneyInSale")?.Value),
                    TotalMlmChildren = int.Parse(x1.Element(ns + "totalMlmChildren")?.Value),
                    TotalManualDischargedPoints = Common.Utilities.ConvertDouble(x1.Element(ns + "totalManualDischargedPoints")?.Value),
                    TotalDischargedPointsInSale = Common.Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInSale")?.Value),
                    TotalDischargedPointsInExchanged = Common.Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInExchanged")?.Value),
                    TotalDischargedPointsInTransfer = Common.Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInTransfer")?.Value),
                    DynamicFields = x1.Descendants(ns + "customerDynamicFields").Select(x2 => new global::WSClient.Model.PersonalInfoDynamicField
                    {
                        // Dynamic fields come from any depth under customer, and none gives an
                        // empty list. Every entry must have id and value children, because .Value
                        // is read without a null check and a missing child throws
                        // NullReferenceException. BillingDataList tests for a direct billingData
                        // child, but when one exists it maps every billingData at any depth. With
                        // no direct child it uses a new empty list, never null.
                        Id = long.Parse(x2.Element(ns + "id").Value),
                        Value = x2.Element(ns + "value").Value,
                    }).ToList(),
                    BillingDataList = x1.Elements(ns + "billingData").Any() ? x1.Descendants(ns + "billingData").Select(x2 => new BillingData
                    {
                        Kind = int.Parse(x2.Element(ns + "kind").Value),
                        BillingTarget = Common.Utilities.ConvertDouble(x2.Element(ns + "billingTarget").Value),
                        AdvancePercentPeriod = Common.Utilities.ConvertDouble(x2.Element(ns + "advancePercentPeriod").Value),
                        TotalMoneyInPeriod = Common.Utilities.ConvertDouble(x2.Element(ns + "totalMoneyInPeriod").Value),
                    }).ToList() : new System.Collections.Generic.List<BillingData>(),
                    Registration_shop_id = int.Parse(x1.Element(ns + "registration_shop_id")?.Value),
                    Registration_net_id = int.Parse(x1.Element(ns + "registration_net_id")?.Value),
                    Registration_shop_foreign_id = int.Parse(x1.Element(ns + "registration_shop_foreign_id")?.Value),
                    Registration_net_foreign_id = int.Parse(x1.Element(ns + "registration_net_foreign_id")?.Value)
                }).First(),
                Campaign = x.Elements().Where(x1 => x1.Name.LocalName == "campaign").Select(x1 => new global::WSClient.Model.CustomerCampaign
                {
                    // Campaign reads its scalar fields the same way as customer. Rights and
                    // OperativeFlagsDTO are built with their default constructors and no child
                    // values copied. The rights and operativeFlagsDTO elements still have to exist
                    // somewhere under campaign, or First() throws.
                    Id = Common.Utilities.SaveInt64(x1.Element(ns + "id")?.Value),
                    Code = x1.Element(ns + "code")?.Value,
                    Name = x1.Element(ns + "name")?.Value,
                    AmountLastMovements = int.Parse(x1.Element(ns + "amountLastMovements")?.Value),
                    PointsTag = x1.Element(ns + "pointsTag")?.Value,
                    CreditsTag = x1.Element(ns + "creditsTag")?.Value,
                    AmountPrizes = int.Parse(x1.Element(ns + "amountPrizes")?.Value),
                    AmountDayNewsPrizes = int.Parse(x1.Element(ns + "amountDayNewsPrizes")?.Value),
                    Rights = x1.Descendants().Where(x2 => x2.Name.LocalName == "rights").Select(x2 => new global::WSClient.Model.CampaignRights()).First(),
                    OperativeFlagsDTO = x1.Descendants().Where(x2 => x2.Name.LocalName == "operativeFlagsDTO").Select(x2 => new global::WSClient.Model.OperativeFlagsDTO()).First(),
                }).First(),
                
            }).First();
        }
    }
}
