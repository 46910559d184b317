/*
 * Builds the SOAP envelope for a customer search by personal data and turns the service's reply
 * into a SearchCustomerByPersonalDataRP. Body writes the session ID and then only the criteria
 * that are non-null, each in its own element, with text criteria passed through
 * SecurityElement.Escape. HandleResonde loads the reply into an XDocument, finds the response
 * element and builds one CustomerTerminal per customerList element, each with its balance,
 * personal info, privacy, interest areas and dynamic fields. The answer code is read in
 * Settings.TERMINAL_AREA_NS, and every customer field is read in Settings.TERMINAL_AREA_NS2.
 */
using System;
using System.Linq;
using WSClient.Model;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using Common;
using bravovan;
using bravovan.Model;
using Newtonsoft.Json;
using WSClient.Terminal.Response;
using WSClient.Terminal.Request;

namespace WSClient.Terminal.Request
{
    /// <summary>
    /// Each property is one search criterion. A request whose criteria are all null carries only
    /// the session ID and, if set, the pagination.
    /// </summary>
    public class SearchCustomerByPersonalDataRQ : TerminalRQ<SearchCustomerByPersonalDataRP>
    {
        /// <summary>
        /// Escaped before use, so "A&amp;B" is sent as
        /// &lt;fid:name&gt;A&amp;amp;B&lt;/fid:name&gt;.
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// Each text criterion is escaped and wrapped on its own, so Surname can be sent without
        /// Name.
        /// </summary>
        public string Surname { set; get; }

        /// <summary>
        /// Written through Utilities.DateFormat rather than escaped. It is sent alongside the day,
        /// month and year parts when those are set too, because Body treats every criterion
        /// independently.
        /// </summary>
        public DateTime ? BirthDate { set; get; }

        /// <summary>
        /// The day, month and year parts are written as plain integers, so a BirthDateDay of 7
        /// becomes &lt;fid:birthdateDay&gt;7&lt;/fid:birthdateDay&gt;.
        /// </summary>
        public short ? BirthDateDay { set; get; }

        /// <summary>
        /// Sent independently of the day and year, so a month can be given on its own.
        /// </summary>
        public short ? BirthDateMonth { set; get; }

        /// <summary>
        /// Written as the full number, for example 1980 as
        /// &lt;fid:birthdateYear&gt;1980&lt;/fid:birthdateYear&gt;.
        /// </summary>
        public short ? BirthDateYear { set; get; }

        /// <summary>
        /// Escaped like the other text criteria, so a &lt; or &amp; in the value is sent as an
        /// entity.
        /// </summary>
        public string Email { set; get; }

        /// <summary>
        /// Sent as given after escaping, so any spaces or prefixes stay in the element.
        /// </summary>
        public string Cellphone { set; get; }

        /// <summary>
        /// Escaped and sent in its own facebookId element when non-null.
        /// </summary>
        public string FacebookId { set; get; }

        /// <summary>
        /// Escaped and sent in the card element. The response reports each customer's card under
        /// the same element name.
        /// </summary>
        public string Card { get; set; }

        /// <summary>
        /// When set, its toXMLString2 output is inserted as is, last among the criteria, and Body
        /// does not escape it.
        /// </summary>
        public Pagination Pagination { set; get; }

        /// <summary>
        /// Leaves every criterion null, so a fresh request sends only the session ID until
        /// properties are set.
        /// </summary>
        public SearchCustomerByPersonalDataRQ() : base()
        {
        }

        /// <summary>
        /// Placeholders 3 to 13 take either a complete element or an empty string, so a null
        /// property leaves no tag at all rather than an empty one. An empty string is not null and
        /// still yields an element with no content.
        /// </summary>
        protected override string Body()
        {
            // Argument order must match the numbered placeholders: 0 and 1 are the two namespaces,
            // 2 the session, 3 to 13 the criteria in declared order.
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}' xmlns:fid1='{1}'>
                   <soapenv:Header/>
                   <soapenv:Body>
                      <fid:SearchCustomerByPersonalDataRequest>
                         <fid:sessionID>{2}</fid:sessionID>
                         {3}
                         {4}
                         {5}
                         {6}
                         {7}
                         {8}
                         {9}
                         {10}
                         {11}              
                         {12}              
                         {13}                                       
                      </fid:SearchCustomerByPersonalDataRequest>
                   </soapenv:Body>
                </soapenv:Envelope>",

                Settings.TERMINAL_AREA_NS,
                Settings.TERMINAL_AREA_NS2,
                this.SessionID,
                Name != null ? @"<fid:name>" + SecurityElement.Escape(Name) + @"</fid:name>" : "",
                Surname != null ? @"<fid:surname>" + SecurityElement.Escape(Surname) + @"</fid:surname>" : "",
                BirthDate != null ? @"<fid:birthdate>" + Utilities.DateFormat(BirthDate.Value) + @"</fid:birthdate>" : "",
                BirthDateDay != null ? string.Format(@"<fid:birthdateDay>{0}</fid:birthdateDay>", BirthDateDay.Value) : "",
                BirthDateMonth != null ? string.Format(@"<fid:birthdateMonth>{0}</fid:birthdateMonth>", BirthDateMonth.Value) : "",
                BirthDateYear != null ? string.Format(@"<fid:birthdateYear>{0}</fid:birthdateYear>", BirthDateYear.Value) : "",
                Email != null ? @"<fid:email>" + SecurityElement.Escape(Email) + @"</fid:email>" : "",
                Cellphone != null ? @"<fid:cellphone>" + SecurityElement.Escape(Cellphone) + @"</fid:cellphone>" : "",
                FacebookId != null ? @"<fid:facebookId>" + SecurityElement.Escape(FacebookId) + @"</fid:facebookId>" : "",
                Card != null ? @"<fid:card>" + SecurityElement.Escape(Card) + @"</fid:card>" : "",
                this.Pagination != null ? Pagination.toXMLString2() : ""
         );
        }

        /// <summary>
        /// Returns the data of the first SearchCustomerByPersonalDataResponse element, and First
        /// throws InvalidOperationException when there is none. A missing required element makes
        /// Element return null, so reading .Value throws NullReferenceException. The Parse calls
        /// throw on text that is not a number. A partial or malformed customer record therefore
        /// fails the whole call rather than being skipped.
        /// </summary>
        protected override SearchCustomerByPersonalDataRP HandleResonde(string responseString)
        {
            // Filled inside the using block, so both readers are disposed once loading finishes
            // and the query below runs on the loaded tree only.
            XDocument xDoc;

            // With CheckCharacters off, the reader does not reject characters outside the XML
            // character range, so such characters in customer text do not stop the load.
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings() { CheckCharacters = false };
            using (var tr = new StringReader(responseString))
            using (var r = XmlReader.Create(tr, xmlReaderSettings))
                xDoc = XDocument.Load(r);

            // A braced namespace joined to a local name, such as "{ns}answerCode", forms an
            // expanded XML name that XName accepts through its implicit string conversion.
            var ns = "{" + Settings.TERMINAL_AREA_NS + "}";
            // Customer, balance and personal-info fields are all looked up in this second
            // namespace, so a field sent in the first namespace would not be found.
            var ns2 = "{" + Settings.TERMINAL_AREA_NS2 + "}";

            // Matched by local name only and searched over the whole tree, so the response element
            // is found whatever namespace it carries. Its children below are matched by full name.
            return (from x in xDoc.Descendants() where x.Name.LocalName == "SearchCustomerByPersonalDataResponse"
                    select new SearchCustomerByPersonalDataRP
                    {
                        // A reply with answerCode 0 and no customerList elements gives AnswerCode
                        // 0 and an empty CustomerList, because ToList over no matches returns an
                        // empty list. customerList elements are matched at any depth under the
                        // response.
                        AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                        CustomerList = (from x1 in x.Descendants() where x1.Name.LocalName == "customerList"
                                        select new CustomerTerminal
                                        {
                                            // Every customer field is required and read with
                                            // Element(...).Value. The numeric ones go through int,
                                            // long or short Parse, which use the current culture,
                                            // and IssuedDate is kept as the raw text.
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
                                            BalanceData = (from x2 in x1.Descendants() where x2.Name.LocalName == "balanceData"
                                                           select new CustomerBalanceTerminal
                                                           {
                                                               // Only the first balanceData under the customer is
                                                               // used, and at least one must exist or First throws.
                                                               // Every field is required except pointsToExpire,
                                                               // which becomes 0 when absent. Amounts go through
                                                               // Utilities.ConvertDouble, while counts and codes
                                                               // use int.Parse or short.Parse.
                                                               Category = int.Parse(x2.Element(ns2 + "category").Value),
                                                               Status = short.Parse(x2.Element(ns2 + "status").Value),
                                                               CardType = short.Parse(x2.Element(ns2 + "cardType").Value),
                                                               PointsCharged = Utilities.ConvertDouble(x2.Element(ns2 + "pointsCharged").Value),
                                                               PointsUsed = Utilities.ConvertDouble(x2.Element(ns2 + "pointsUsed").Value),
                                                               CreditsCharged = Utilities.ConvertDouble(x2.Element(ns2 + "creditsCharged").Value),
                                                               CreditsUsed = Utilities.ConvertDouble(x2.Element(ns2 + "creditsUsed").Value),
                                                               CreditsGiftCharged = Utilities.ConvertDouble(x2.Element(ns2 + "creditsGiftCharged").Value),
                                                               CreditsGiftUsed = Utilities.ConvertDouble(x2.Element(ns2 + "creditsGiftUsed").Value),
                                                               RechargesCard = Utilities.ConvertDouble(x2.Element(ns2 + "rechargesCard").Value),
                                                               UsesCard = short.Parse(x2.Element(ns2 + "usesCard").Value),
                                                               Balance_points = Utilities.ConvertDouble(x2.Element(ns2 + "balance_points").Value),
                                                               Balance_credits = Utilities.ConvertDouble(x2.Element(ns2 + "balance_credits").Value),
                                                               Balance_gift_credits = Utilities.ConvertDouble(x2.Element(ns2 + "balance_gift_credits").Value),
                                                               Total_money_in_sale = Utilities.ConvertDouble(x2.Element(ns2 + "total_money_in_sale").Value),
                                                               Paid_money_in_sale = Utilities.ConvertDouble(x2.Element(ns2 + "paid_money_in_sale").Value),
                                                               PointsChargedCount = int.Parse(x2.Element(ns2 + "pointsChargedCount").Value),
                                                               PointsUsedCount = int.Parse(x2.Element(ns2 + "pointsUsedCount").Value),
                                                               creditsUsedCount = int.Parse(x2.Element(ns2 + "creditsUsedCount").Value),
                                                               creditsGiftUsedCount = int.Parse(x2.Element(ns2 + "creditsGiftUsedCount").Value),
                                                               PointsToExpire = x2.Elements(ns2 + "pointsToExpire").Any() ? Utilities.ConvertDouble(x2.Element(ns2 + "pointsToExpire").Value) : 0,
                                                               ExpiredPoints = Utilities.ConvertDouble(x2.Element(ns2 + "expiredPoints").Value),
                                                               PointsToMoney = Utilities.ConvertDouble(x2.Element(ns2 + "pointsToMoney").Value)
                                                           }).First(),
                                            PersonalInfo = (from x2 in x1.Descendants() where x2.Name.LocalName == "personalInfo"
                                                            select new CustomerPersonalInfo
                                                            {
                                                                // As with the balance, only the first personalInfo
                                                                // is used and one is required. Birthdate goes
                                                                // through Utilities.ParseDate, Country and the five
                                                                // GeoLevel values are parsed as long, and contact
                                                                // fields and social IDs stay raw text.
                                                                IdentityCard = x2.Element(ns2 + "identityCard").Value,
                                                                Name = x2.Element(ns2 + "name").Value,
                                                                Surname = x2.Element(ns2 + "surname").Value,
                                                                Gender = x2.Element(ns2 + "gender").Value,
                                                                Birthdate = Utilities.ParseDate(x2.Element(ns2 + "birthdate").Value),
                                                                Notes = x2.Element(ns2 + "notes").Value,
                                                                UserName = x2.Element(ns2 + "userName").Value,
                                                                Privacy = (from x3 in x2.Descendants() where x3.Name.LocalName == "privacy"
                                                                           select new PersonalInfoPrivacy
                                                                           {
                                                                               // Each privacy boolean is true only when its text is
                                                                               // exactly "true", so "True" or "1" give false. The
                                                                               // first privacy element is required.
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
                                                                InterestArea = (from x3 in x2.Descendants(ns2 + "interestAreas") select new PersonalInfoInterestArea
                                                                {
                                                                    // Interest areas are matched by full name in the
                                                                    // second namespace and may be absent, which gives an
                                                                    // empty list. Active uses the same exact "true"
                                                                    // test.
                                                                    Id = long.Parse(x3.Element(ns2 + "id").Value),
                                                                    Active = x3.Element(ns2 + "active").Value == "true",
                                                                }).ToList(),
                                                                DynamicFieldList = (from x3 in x2.Descendants(ns2 + "customerDynamicFields") select new PersonalInfoDynamicField
                                                                {
                                                                    // Dynamic fields likewise give an empty list when
                                                                    // none are sent. Value is kept as text, and Id must
                                                                    // parse as a long.
                                                                    Id = long.Parse(x3.Element(ns2 + "id").Value),
                                                                    Value = x3.Element(ns2 + "value").Value,
                                                                }).ToList(),
                                                            }).First()
                                        }).ToList()
                    }).First();
        }

    }
}
