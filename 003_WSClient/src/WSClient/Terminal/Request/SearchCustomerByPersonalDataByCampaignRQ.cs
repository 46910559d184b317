/*
 * Sends a customer search by cellphone number as a SOAP request, with optional pagination, and
 * turns the SOAP reply into a SearchCustomerByPersonalDataByCampaignRP that holds an answer code
 * and a list of customers. CellPhone and Pagination should be set before Body runs, since Body
 * reads them when it builds the envelope string. HandleResonde loads the reply into an XDocument
 * and maps its nested elements onto CustomerTerminal, CustomerBalanceTerminal,
 * CustomerPersonalInfo and privacy, interest-area and dynamic-field objects. Both methods take
 * their XML namespaces from Settings, so the request and the parser must agree on TERMINAL_AREA_NS
 * and TERMINAL_AREA_NS2.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using bravovan;
using WSClient.Model;
using WSClient.Terminal.Response;
using Common;

namespace WSClient.Terminal.Request
{
    /// <summary>
    /// Overrides Body to supply the request envelope and HandleResonde to parse the reply, typed
    /// through the base class to return SearchCustomerByPersonalDataByCampaignRP.
    /// </summary>
    public class SearchCustomerByPersonalDataByCampaignRQ : TerminalRQ<SearchCustomerByPersonalDataByCampaignRP>
    {
        /// <summary>
        /// The only customer search field that Body writes into the request; it is XML-escaped
        /// before insertion.
        /// </summary>
        public string CellPhone { get; set; }

        /// <summary>
        /// Optional; when null, Body writes no pagination markup at all.
        /// </summary>
        public bravovan.Model.Pagination Pagination { get; set; }

        public SearchCustomerByPersonalDataByCampaignRQ() : base()
        {

        }

        /// <summary>
        /// Builds the envelope by string interpolation rather than an XML writer, so only the
        /// values passed through SecurityElement.Escape are protected from breaking the markup.
        /// </summary>
        protected override string Body()
        {
            // SessionID and CellPhone are escaped, so characters such as < or & become entities.
            // The Pagination markup from toXMLString2 and the Settings namespaces are inserted as
            // they are. The other search fields stay inside XML comments, so a parser on the
            // receiving side ignores them.
            return
            $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.TERMINAL_AREA_NS}' xmlns:fid1='{Settings.TERMINAL_AREA_NS2}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:SearchCustomerByPersonalDataByCampaignRequest>
                                 <fid:sessionID>{SecurityElement.Escape(SessionID)}</fid:sessionID>
                                 <!--<fid:name>?</fid:name>
                                 <fid:surname>?</fid:surname>
                                 <fid:birthdate>?</fid:birthdate>
                                 <fid:birthdateDay>?</fid:birthdateDay>
                                 <fid:birthdateMonth>?</fid:birthdateMonth>
                                 <fid:birthdateYear>?</fid:birthdateYear>
                                 <fid:email>?</fid:email>-->
                                 <fid:cellphone>{SecurityElement.Escape(CellPhone)}</fid:cellphone>
                                 <!--<fid:facebookId>?</fid:facebookId>
                                 <fid:campaignID>?</fid:campaignID>-->
                                 {(Pagination != null ? Pagination.toXMLString2() : "")}
                              </fid:SearchCustomerByPersonalDataByCampaignRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        /// <summary>
        /// Any missing element makes Element(...) return null, and reading .Value on it throws
        /// NullReferenceException. Non-numeric text makes Parse throw FormatException, and a value
        /// out of range, such as a status above 32767 read into Int16, throws OverflowException.
        /// Each First() throws InvalidOperationException when nothing matches. A reply is therefore
        /// parsed in full or not at all.
        /// </summary>
        protected override SearchCustomerByPersonalDataByCampaignRP HandleResonde(string responseString)
        {

            // Assigned inside the using blocks and read after they close; XDocument.Load reads the
            // whole input, so disposing the readers does not affect it.
            XDocument doc;
            // With CheckCharacters off, the reader does not reject characters outside the legal
            // XML character range, so such characters in field values do not abort the load.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                CheckCharacters = false
            };
            // Wraps the raw response text so XmlReader can consume it with the settings above.
            using (StringReader str = new StringReader(responseString))
            {
                // Created with the relaxed settings, which XDocument.Parse would not accept.
                using (XmlReader reader = XmlReader.Create(str, settings))
                {
                    // Loads the whole reply into memory so the LINQ queries below can search it at
                    // any depth.
                    doc = XDocument.Load(reader);
                }
            }

            // The tripled braces give a literal brace around the namespace, which is Clark
            // notation. For a namespace urn:x the string is {urn:x}, and xmlns + "answerCode"
            // becomes {urn:x}answerCode, which converts implicitly to an XName.
            string xmlns = $@"{{{Settings.TERMINAL_AREA_NS}}}";
            // The same form for the second namespace, which every customer, balance and
            // personal-info field below uses.
            string xmlns2 = $@"{{{Settings.TERMINAL_AREA_NS2}}}";
            // The response element and the customerList, balanceData, personalInfo and privacy
            // elements are matched by local name at any depth, so their prefix or namespace does
            // not matter. Their child fields must carry the exact namespace. Each customer takes
            // the first balanceData and personalInfo in document order, and the personal info
            // takes the first privacy. A customer without one of these throws. No customerList
            // elements gives an empty list, and a body without the response element, such as a
            // fault, throws at the final First(). The boolean flags are true only when the text is
            // exactly "true", so "True" or "1" yields false. Interest areas and dynamic fields are
            // found by namespace-qualified Descendants, so an absent group yields an empty list
            // instead of an exception.
            return doc.Descendants().Where(x => x.Name.LocalName == "SearchCustomerByPersonalDataByCampaignResponse")
                .Select(x => new SearchCustomerByPersonalDataByCampaignRP
                {
                    AnswerCode = Int32.Parse(x.Element(xmlns + "answerCode").Value),
                    CustomerList = x.Descendants().Where(x1 => x1.Name.LocalName == "customerList").Select(x1 =>
                        new CustomerTerminal
                        {
                            Id = Int64.Parse(x1.Element(xmlns2+"id").Value),
                            CampaignId = Int64.Parse(x1.Element(xmlns2+"campaignId").Value),
                            Card = x1.Element(xmlns2+"card").Value,
                            Status = Int16.Parse(x1.Element(xmlns2+"status").Value),
                            FidelyCode = x1.Element(xmlns2 + "fidelyCode").Value,
                            ParentCustomerId = Int64.Parse(x1.Element(xmlns2+"parentCustomerId").Value),
                            MlmCustomerId = Int64.Parse(x1.Element(xmlns2+"mlmCustomerId").Value),
                            ZoneId = Int64.Parse(x1.Element(xmlns2+"zoneId").Value),
                            ZoneForeignId = Int64.Parse(x1.Element(xmlns2+"zoneForeignId").Value),
                            Customer_area_status = Int32.Parse(x1.Element(xmlns2+"customer_area_status").Value),
                            TotalExchangedPrizes = Int32.Parse(x1.Element(xmlns2+"totalExchangedPrizes").Value),
                            IssuedDate = x1.Element(xmlns2+"issuedDate").Value,
                            BalanceData = x1.Descendants().Where(x2 => x2.Name.LocalName == "balanceData").Select(x2 =>
                                new CustomerBalanceTerminal
                                {
                                    Category = Int32.Parse(x2.Element(xmlns2 + "category").Value),
                                    Status = Int16.Parse(x2.Element(xmlns2 + "status").Value),
                                    CardType = Int16.Parse(x2.Element(xmlns2 + "cardType").Value),
                                    PointsCharged = Utilities.ConvertDouble(x2.Element(xmlns2 + "pointsCharged").Value),
                                    PointsUsed = Utilities.ConvertDouble(x2.Element(xmlns2 + "pointsUsed").Value),
                                    CreditsCharged = Utilities.ConvertDouble(x2.Element(xmlns2 + "creditsCharged").Value),
                                    CreditsUsed = Utilities.ConvertDouble(x2.Element(xmlns2 + "creditsUsed").Value),
                                    CreditsGiftCharged = Utilities.ConvertDouble(x2.Element(xmlns2 + "creditsGiftCharged").Value),
                                    CreditsGiftUsed = Utilities.ConvertDouble(x2.Element(xmlns2 + "creditsGiftUsed").Value),
                                    RechargesCard = Utilities.ConvertDouble(x2.Element(xmlns2 + "rechargesCard").Value),
                                    UsesCard = Int16.Parse(x2.Element(xmlns2 + "usesCard").Value),
                                    Balance_points = Utilities.ConvertDouble(x2.Element(xmlns2 + "balance_points").Value),
                                    Balance_credits = Utilities.ConvertDouble(x2.Element(xmlns2 + "balance_credits").Value),
                                    Balance_gift_credits = Utilities.ConvertDouble(x2.Element(xmlns2 + "balance_gift_credits").Value),
                                    Total_money_in_sale = Utilities.ConvertDouble(x2.Element(xmlns2 + "total_money_in_sale").Value),
                                    Paid_money_in_sale = Utilities.ConvertDouble(x2.Element(xmlns2 + "paid_money_in_sale").Value),
                                    PointsChargedCount = Int32.Parse(x2.Element(xmlns2 + "pointsChargedCount").Value),
                                    PointsUsedCount = Int32.Parse(x2.Element(xmlns2 + "pointsUsedCount").Value),
                                    creditsUsedCount = Int32.Parse(x2.Element(xmlns2 + "creditsUsedCount").Value),
                                    creditsGiftUsedCount = Int32.Parse(x2.Element(xmlns2 + "creditsGiftUsedCount").Value),
                                    PointsToExpire = Utilities.ConvertDouble(x2.Element(xmlns2 + "pointsToExpire").Value),
                                    ExpiredPoints = Utilities.ConvertDouble(x2.Element(xmlns2 + "expiredPoints").Value),
                                    PointsToMoney = Utilities.ConvertDouble(x2.Element(xmlns2 + "pointsToMoney").Value)
                                }
                            ).First(),
                            PersonalInfo = x1.Descendants().Where(x2 => x2.Name.LocalName == "personalInfo").Select(x2 =>
                                new CustomerPersonalInfo
                                {

                                    IdentityCard = x2.Element(xmlns2 + "identityCard").Value,
                                    Name = x2.Element(xmlns2 + "name").Value,
                                    Surname = x2.Element(xmlns2 + "surname").Value,
                                    Gender = x2.Element(xmlns2 + "gender").Value,
                                    Birthdate = Utilities.ParseDate(x2.Element(xmlns2 + "birthdate").Value),
                                    Notes = x2.Element(xmlns2 + "notes").Value,
                                    UserName = x2.Element(xmlns2 + "userName").Value,
                                    Privacy = x2.Descendants().Where(x3 => x3.Name.LocalName == "privacy").Select(x3 =>
                                        new PersonalInfoPrivacy
                                        {
                                            Flags = Int16.Parse(x3.Element(xmlns2 + "flags").Value),
                                            UsedForPromotions = x3.Element(xmlns2 + "usedForPromotions").Value == "true",
                                            UsedForStatistics = x3.Element(xmlns2 + "usedForStatistics").Value == "true",
                                            UsedByOthers = x3.Element(xmlns2 + "usedByOthers").Value == "true",
                                            CanGetCurrentLocation = x3.Element(xmlns2 + "canGetCurrentLocation").Value == "true",
                                            CanComunicaVerification = x3.Element(xmlns2 + "canComunicaVerification").Value == "true",
                                        }
                                    ).First(),
                                    MailContactData = x2.Element(xmlns2 + "mailContactData").Value,
                                    MobileContactData = x2.Element(xmlns2 + "mobileContactData").Value,
                                    TelephoneContactData = x2.Element(xmlns2 + "telephoneContactData").Value,
                                    FaxContactData = x2.Element(xmlns2 + "faxContactData").Value,
                                    Address = x2.Element(xmlns2 + "address").Value,
                                    AddressNumber = x2.Element(xmlns2 + "addressNumber").Value,
                                    AddressPrefix = x2.Element(xmlns2 + "addressPrefix").Value,
                                    Zip = x2.Element(xmlns2 + "zip").Value,
                                    Country = Int64.Parse(x2.Element(xmlns2 + "country").Value),
                                    GeoLevel1 = Int64.Parse(x2.Element(xmlns2 + "geoLevel1").Value),
                                    GeoLevel2 = Int64.Parse(x2.Element(xmlns2 + "geoLevel2").Value),
                                    GeoLevel3 = Int64.Parse(x2.Element(xmlns2 + "geoLevel3").Value),
                                    GeoLevel4 = Int64.Parse(x2.Element(xmlns2 + "geoLevel4").Value),
                                    GeoLevel5 = Int64.Parse(x2.Element(xmlns2 + "geoLevel5").Value),
                                    FacebookId = x2.Element(xmlns2 + "facebookId").Value,
                                    TwitterId = x2.Element(xmlns2 + "twitterId").Value,
                                    InstagramId = x2.Element(xmlns2 + "instagramId").Value,
                                    YoutubeId = x2.Element(xmlns2 + "youtubeId").Value,
                                    InterestArea = x2.Descendants(xmlns2 + "interestAreas").Select(x3 =>
                                        new PersonalInfoInterestArea {
                                            Id = Int64.Parse(x3.Element(xmlns2 + "id").Value),
                                            Active = x3.Element(xmlns2 + "active").Value == "true"
                                        }
                                    ).ToList(),
                                    DynamicFieldList = x2.Descendants(xmlns2 + "customerDynamicFields").Select(x3 =>
                                       new PersonalInfoDynamicField
                                       {
                                           Id = Int64.Parse(x3.Element(xmlns2 + "id").Value),
                                           Value = x3.Element(xmlns2 + "value").Value
                                       }
                                   ).ToList()
                                }
                            ).First()
                        }
                    ).ToList()
                }
            ).First();
        }
    }
}
