/*
 * Builds the SOAP envelope for a single sign-on login, sending an operator's username and password
 * with a customer card, a device type and the inherited session. It maps the reply into a
 * LoginSSORP. Body only reads public properties, so they must be set before the envelope is built.
 * HandleResonde loads the reply leniently, finds LoginSSOResponse by local name, and builds the
 * answer code, one Customer with flags, privacy, dynamic fields and billing data, and one
 * CustomerCampaign. A missing required element or unparsable number throws instead of yielding a
 * partly filled response.
 */
using Common;
using bravovan;
using bravovan.CustomerArea;
using bravovan.Model;
using WSClient.CustomerArea.Response;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using WSClient.Model;
using WSClient.Model.Enum;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// The type argument matches the return type of the HandleResonde override, which is the object
    /// this request produces from the reply.
    /// </summary>
    public class LoginSSORQ : CustomerAreaRQ<LoginSSORP>
    {

        /// <summary>
        /// Passed through SecurityElement.Escape, which turns &lt;, &gt;, &amp;, ' and " into
        /// entities, so a username such as "a&lt;b" is sent as "a&amp;lt;b".
        /// </summary>
        public string OperatorUsername { get; set; }
        /// <summary>
        /// A null value gives an empty element rather than an omitted one. Escape returns null for
        /// null input, and String.Format renders a null argument as an empty string.
        /// </summary>
        public string OperatorPassword { get; set; }
        /// <summary>
        /// Escaped the same way as the operator credentials; it is the only customer identifier
        /// this request sends.
        /// </summary>
        public string Card { get; set; }
        /// <summary>
        /// Written as its underlying integer, not its member name, so a member whose value is 2 is
        /// sent as &lt;fid:deviceType&gt;2&lt;/fid:deviceType&gt;.
        /// </summary>
        public DeviceType DeviceType { get; set; }

        /// <summary>
        /// Parameterless so callers can fill the request with an object initializer.
        /// </summary>
        public LoginSSORQ() { }

        /// <summary>
        /// The template always emits every element, in the order session, card, deviceType,
        /// operatorUsername, operatorPassword. The session value goes into a session element,
        /// whereas the voucher catalog request names it sessionID. The fid prefix is bound to
        /// Settings.CUSTOMER_AREA_NS, the namespace HandleResonde reads back.
        /// </summary>
        protected override string Body()
        {
            return String.Format
                (@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:LoginSSORequest>
                                 <fid:session>{1}</fid:session>                                                                  
                                 <fid:card>{2}</fid:card>
                                 <fid:deviceType>{3}</fid:deviceType>                                 
                                <fid:operatorUsername>{4}</fid:operatorUsername>
                                 <fid:operatorPassword>{5}</fid:operatorPassword>                                 
                              </fid:LoginSSORequest>
                           </soapenv:Body>
                        </soapenv:Envelope>",
               Settings.CUSTOMER_AREA_NS, Session, SecurityElement.Escape(Card), (int)DeviceType,
               SecurityElement.Escape(OperatorUsername), SecurityElement.Escape(OperatorPassword));
        }
        /// <summary>
        /// Throws rather than returning null when the reply lacks expected parts. With no
        /// LoginSSOResponse element, or no direct customer or campaign child, First throws
        /// InvalidOperationException. The ?. operators only avoid a null dereference: values given
        /// to int.Parse or short.Parse are still required, because both throw ArgumentNullException
        /// on null. Values passed to Utilities.SaveInt64, ConvertDouble and ParseDate may be null,
        /// and those helpers decide what a missing element becomes.
        /// </summary>
        protected override LoginSSORP HandleResonde(string responseString)
        {
            // Assigned inside the using block so the readers can be disposed while the loaded tree
            // stays usable afterwards.
            XDocument xDoc;

            var xSettings = new XmlReaderSettings();
            // Disabling CheckCharacters lets characters outside the XML character range through
            // instead of aborting the load, so a reply carrying them in customer text still
            // parses.
            xSettings.CheckCharacters = false;

            using (StringReader sr = new StringReader(responseString))
            using (XmlReader xr = XmlReader.Create(sr, xSettings))
            {
                xDoc = XDocument.Load(xr);
            }

            // Braced namespace for expanded names like "{ns}card"; field lookups need this exact
            // namespace. The response, customer, campaign, flags, privacy, rights and
            // operativeFlagsDTO elements are matched by local name alone, so their namespace is
            // not checked.
            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            // Status and customer_area_status are parsed as short, so a value such as 40000
            // exceeds the 32767 maximum and throws OverflowException. TotalExchangedPrizes,
            // cardType, rechargesCard, usesCard, totalMlmChildren and the four registration ids
            // must be present integers. Flags and privacy take the first matching descendant of
            // the customer in document order and throw if none exists. For flags, that picks the
            // outer flags element before its inner flags child, whose text fills Flags. Each
            // boolean is true only for the exact text "true"; a missing one is false.
            return xDoc.Descendants().Where(x => x.Name.LocalName == "LoginSSOResponse")

                .Select(x => new LoginSSORP()
                {
                    AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),
                    Customer = x.Elements().Where(x1 => x1.Name.LocalName == "customer")

                                   .Select(x1 => new Customer()
                                   {
                                       Id = Utilities.SaveInt64(x1.Element(ns + "id")?.Value),
                                       Card = x1.Element(ns + "card")?.Value,
                                       Status = short.Parse(x1.Element(ns + "status")?.Value),
                                       GarrotorCode = x1.Element(ns + "garrotorCode")?.Value,
                                       ParentCustomerId = Utilities.SaveInt64(x1.Element(ns + "parentCustomerId")?.Value),
                                       ZoneId = Utilities.SaveInt64(x1.Element(ns + "zoneId")?.Value),
                                       TotalExchangedPrizes = int.Parse(x1.Element(ns + "totalExchangedPrizes")?.Value),
                                       IdentityCard = x1.Element(ns + "identityCard")?.Value,
                                       Category = x1.Element(ns + "category")?.Value,
                                       Name = x1.Element(ns + "name")?.Value,
                                       Surname = x1.Element(ns + "surname")?.Value,
                                       Gender = x1.Element(ns + "gender")?.Value,
                                       UserName = x1.Element(ns + "userName")?.Value,
                                       Pincode = x1.Element(ns + "pincode")?.Value,
                                       Birthdate = Utilities.ParseDate(x1.Element(ns + "birthdate")?.Value),
                                       Expiration = Utilities.ParseDate(x1.Element(ns + "expiration")?.Value),
                                       Flags = x1.Descendants().Where(x2 => x2.Name.LocalName == "flags")
                                                                        .Select(x2 => new CustomerLoginFlags()
                                                                        {
                                                                            Flags = x2.Element(ns + "flags")?.Value,
                                                                            ActivatedFromPointsCharge = x2.Element(ns + "activatedFromPointsCharge")?.Value == "true",
                                                                            NameChanged = x2.Element(ns + "nameChanged")?.Value == "true",
                                                                            FailCardActivation = x2.Element(ns + "failCardActivation")?.Value == "true",
                                                                            MigratedFromFNet1 = x2.Element(ns + "migratedFromFNet1")?.Value == "true",
                                                                            MigratedFromFNet2 = x2.Element(ns + "migratedFromFNet2")?.Value == "true",
                                                                            FatherExtension = x2.Element(ns + "fatherExtension")?.Value == "true",
                                                                            ActivatedOfflineWithoutPoints = x2.Element(ns + "activatedOfflineWithoutPoints")?.Value == "true",
                                                                            Merged = x2.Element(ns + "merged")?.Value == "true",
                                                                            Imported = x2.Element(ns + "imported")?.Value == "true",
                                                                            WonPointsByCompleteAllData = x2.Element(ns + "wonPointsByCompleteAllData")?.Value == "true",
                                                                            DecrementCardStockByImport = x2.Element(ns + "decrementCardStockByImport")?.Value == "true",
                                                                            NotGivePointsOnActivationFromExternalComponent = x2.Element(ns + "notGivePointsOnActivationFromExternalComponent")?.Value == "true",
                                                                        }).First(),
                                       Privacy = x1.Descendants().Where(x2 => x2.Name.LocalName == "privacy")
                                                                        .Select(x2 => new CustomerLoginPrivacy()
                                                                        {
                                                                            UsedByGral = x2.Element(ns + "usedByGral")?.Value == "true",
                                                                            UsedByOthers = x2.Element(ns + "usedByOthers")?.Value == "true",
                                                                            UsedForPromotions = x2.Element(ns + "usedForPromotions")?.Value == "true",
                                                                            UsedForStatistics = x2.Element(ns + "usedForStatistics")?.Value == "true"
                                                                        }).First(),
                                       CardType = int.Parse(x1.Element(ns + "cardType")?.Value),
                                       LanguageId = Utilities.SaveInt64(x1.Element(ns + "languageId")?.Value),
                                       PointsCharged = Utilities.ConvertDouble(x1.Element(ns + "pointsCharged")?.Value),
                                       PointsChargedCount = Utilities.ConvertDouble(x1.Element(ns + "pointsChargedCount")?.Value),
                                       PointsUsed = Utilities.ConvertDouble(x1.Element(ns + "pointsUsed")?.Value),
                                       PointsUsedCount = Utilities.ConvertDouble(x1.Element(ns + "pointsUsedCount")?.Value),
                                       PointsStatusCharged = Utilities.ConvertDouble(x1.Element(ns + "pointsStatusCharged")?.Value),
                                       PointsMLMCharged = Utilities.ConvertDouble(x1.Element(ns + "pointsMLMCharged")?.Value),
                                       PointsStatusUsed = Utilities.ConvertDouble(x1.Element(ns + "pointsStatusUsed")?.Value),
                                       PointsMLMUsed = Utilities.ConvertDouble(x1.Element(ns + "pointsMLMUsed")?.Value),
                                       CreditsCharged = Utilities.ConvertDouble(x1.Element(ns + "creditsCharged")?.Value),
                                       CreditsUsed = Utilities.ConvertDouble(x1.Element(ns + "creditsUsed")?.Value),
                                       CreditsGiftCharged = Utilities.ConvertDouble(x1.Element(ns + "creditsGiftCharged")?.Value),
                                       RechargesCard = int.Parse(x1.Element(ns + "rechargesCard")?.Value),
                                       UsesCard = int.Parse(x1.Element(ns + "usesCard")?.Value),
                                       LastMovement = Utilities.ParseDate(x1.Element(ns + "lastMovement")?.Value),
                                       MailContactData = x1.Element(ns + "mailContactData")?.Value,
                                       MobileContactData = x1.Element(ns + "mobileContactData")?.Value,
                                       TelephoneContactData = x1.Element(ns + "telephoneContactData")?.Value,
                                       FaxContactData = x1.Element(ns + "faxContactData")?.Value,
                                       Address = x1.Element(ns + "address")?.Value,
                                       AddressNumber = x1.Element(ns + "addressNumber")?.Value,
                                       AddressPrefix = x1.Element(ns + "addressPrefix")?.Value,
                                       Zip = x1.Element(ns + "zip")?.Value,
                                       PercentajePointsParentCustomer = Utilities.ConvertDouble(x1.Element(ns + "percentajePointsParentCustomer")?.Value),
                                       PercentajeCreditsParentCustomer = Utilities.ConvertDouble(x1.Element(ns + "percentajeCreditsParentCustomer")?.Value),
                                       Geo_lat = Utilities.ConvertDouble(x1.Element(ns + "geo_lat")?.Value),
                                       Geo_long = Utilities.ConvertDouble(x1.Element(ns + "geo_long")?.Value),
                                       Country = Utilities.SaveInt64(x1.Element(ns + "country")?.Value),
                                       GeoLevel1 = Utilities.SaveInt64(x1.Element(ns + "geoLevel1")?.Value),
                                       GeoLevel2 = Utilities.SaveInt64(x1.Element(ns + "geoLevel2")?.Value),
                                       GeoLevel3 = Utilities.SaveInt64(x1.Element(ns + "geoLevel3")?.Value),
                                       GeoLevel4 = Utilities.SaveInt64(x1.Element(ns + "geoLevel4")?.Value),
                                       GeoLevel5 = Utilities.SaveInt64(x1.Element(ns + "geoLevel5")?.Value),
                                       Balance_points = Utilities.ConvertDouble(x1.Element(ns + "balance_points")?.Value),
                                       Balance_credits = Utilities.ConvertDouble(x1.Element(ns + "balance_credits")?.Value),
                                       Balance_status_points = Utilities.ConvertDouble(x1.Element(ns + "balance_status_points")?.Value),
                                       PointsToExpire = Utilities.ConvertDouble(x1.Element(ns + "pointsToExpire")?.Value),
                                       ExpiredPoints = Utilities.ConvertDouble(x1.Element(ns + "expiredPoints")?.Value),
                                       Customer_area_status = short.Parse(x1.Element(ns + "customer_area_status")?.Value),
                                       TotalMoneyInSale = Utilities.ConvertDouble(x1.Element(ns + "totalMoneyInSale")?.Value),
                                       PaidMoneyInSale = Utilities.ConvertDouble(x1.Element(ns + "paidMoneyInSale")?.Value),
                                       TotalMlmChildren = int.Parse(x1.Element(ns + "totalMlmChildren")?.Value),
                                       TotalManualDischargedPoints = Utilities.ConvertDouble(x1.Element(ns + "totalManualDischargedPoints")?.Value),
                                       TotalDischargedPointsInSale = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInSale")?.Value),
                                       TotalDischargedPointsInExchanged = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInExchanged")?.Value),
                                       TotalDischargedPointsInTransfer = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInTransfer")?.Value),
                                       DynamicFields = x1.Descendants(ns + "customerDynamicFields").Select(x2 => new PersonalInfoDynamicField()
                                       {
                                           Id = long.Parse(x2.Element(ns + "id").Value),
                                           Value = x2.Element(ns + "value").Value
                                       }).ToList(),
                                       BillingDataList = x1.Elements(ns + "billingData").Any() ? x1.Descendants(ns + "billingData")
                                                                 .Select(x2 => new BillingData()
                                                                 {
                                                                     Kind = int.Parse(x2.Element(ns + "kind").Value),
                                                                     BillingTarget = Utilities.ConvertDouble(x2.Element(ns + "billingTarget").Value),
                                                                     AdvancePercentPeriod = Utilities.ConvertDouble(x2.Element(ns + "advancePercentPeriod").Value),
                                                                     TotalMoneyInPeriod = Utilities.ConvertDouble(x2.Element(ns + "totalMoneyInPeriod").Value)
                                                                 }).ToList() : new List<BillingData>(),
                                       Registration_shop_id = int.Parse(x1.Element(ns + "registration_shop_id")?.Value),
                                       Registration_net_id = int.Parse(x1.Element(ns + "registration_net_id")?.Value),
                                       Registration_shop_foreign_id = int.Parse(x1.Element(ns + "registration_shop_foreign_id")?.Value),
                                       Registration_net_foreign_id = int.Parse(x1.Element(ns + "registration_net_foreign_id")?.Value)
                                   }).First(),
                    Campaign = x.Elements().Where(x1 => x1.Name.LocalName == "campaign")
                                              .Select(x1 => new CustomerCampaign()
                                              {
                                                  Id = Utilities.SaveInt64(x1.Element(ns + "id")?.Value),
                                                  Code = x1.Element(ns + "code")?.Value,
                                                  Name = x1.Element(ns + "name")?.Value,
                                                  AmountLastMovements = int.Parse(x1.Element(ns + "amountLastMovements")?.Value),
                                                  PointsTag = x1.Element(ns + "pointsTag")?.Value,
                                                  CreditsTag = x1.Element(ns + "creditsTag")?.Value,
                                                  AmountPrizes = int.Parse(x1.Element(ns + "amountPrizes")?.Value),
                                                  AmountDayNewsPrizes = int.Parse(x1.Element(ns + "amountDayNewsPrizes")?.Value),
                                                  Rights = x1.Descendants().Where(x2 => x2.Name.LocalName == "rights")
                                                                                     .Select(x2 => new CampaignRights()
                                                                                     {

                                                                                     }).First(),
                                                  OperativeFlagsDTO = x1.Descendants().Where(x2 => x2.Name.LocalName == "operativeFlagsDTO")
                                                                                      .Select(x2 => new OperativeFlagsDTO()
                                                                                      {

                                                                                      }).First()
                                              }).First()
                }).First();
        }
    }
}
