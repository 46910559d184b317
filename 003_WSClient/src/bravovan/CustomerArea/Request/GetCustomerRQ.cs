/*
 * Fetches the customer tied to the current Session and maps the reply into a Customer with
 * contact, geography, points, credits, privacy flags, dynamic fields and billing data. Body sends
 * only the session in a GetCustomerRequest envelope. HandleResonde loads the reply leniently,
 * finds GetCustomerResponse by local name, and takes its first direct customer child. It then
 * copies each child element into a Customer property and hands numeric and date conversion to
 * Utilities. Missing mandatory elements or nested blocks make the parse throw instead of returning
 * a partial result.
 */
using bravovan.CustomerArea.Response;
using bravovan.Common;
using bravovan.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using WSClient;

namespace bravovan.CustomerArea.Request
{
    public class GetCustomerRQ : CustomerAreaRQ<GetCustomerRP>
    {
        public GetCustomerRQ() : base()
        {

        }
        protected override string Body()
        {
            // The session is the only parameter, and the envelope carries no filters.
            String json = "<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.CUSTOMER_AREA_NS + "'>"
                                + @"<soapenv:Header/>
                                    <soapenv:Body>  
                                        <fid:GetCustomerRequest>
                                            <fid:session>" + Session + @"</fid:session>
                                        </fid:GetCustomerRequest>     
                                    </soapenv:Body>
                                </soapenv:Envelope>";
            return json;
        }

        protected override GetCustomerRP HandleResonde(string responseString)
        {
            XDocument xmlDocument;

            // CheckCharacters is disabled so characters outside the XML range in returned text do
            // not make the reader throw.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                CheckCharacters = false
            };


            using (StringReader txtReader = new StringReader(responseString))
            {

                using (XmlReader xmlReader = XmlReader.Create(txtReader, settings))
                {
                    // XDocument.Load reads everything before the using blocks end, so the reader
                    // and the StringReader can be disposed immediately afterwards.
                    xmlDocument = XDocument.Load(xmlReader);
                }

            }

            // The string "{" + namespace + "}" + localName converts implicitly to an XName, and
            // every Element lookup below uses this to target the service namespace.
            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            // The outer First throws InvalidOperationException when no GetCustomerResponse element
            // exists. The inner First does the same when that element has no direct customer
            // child. Only the first of each is used.
            GetCustomerRP result = ((from x in xmlDocument.Descendants()
                                where x.Name.LocalName == "GetCustomerResponse"
                                select new GetCustomerRP()
                                {
                                    // The ?. gives null for a missing answerCode, and
                                    // Int32.Parse(null) then throws ArgumentNullException, so
                                    // answerCode is effectively mandatory. The same applies to
                                    // status (Int16.Parse) and cardType below.
                                    AnswerCode = Int32.Parse(x.Element(ns + "answerCode")?.Value),
                                    Customer = (from x1 in x.Elements()
                                           where x1.Name.LocalName == "customer"
                                           select new Customer()
                                           {
                                               // Each lookup uses the CUSTOMER_AREA_NS namespace.
                                               // Text fields stay null when their element is
                                               // absent, and numeric and date conversion is left to
                                               // Utilities. A few fields guard against absence:
                                               // totalExchangedPrizes becomes 0 when missing, and
                                               // birthdate becomes null when missing or empty
                                               // instead of reaching ParseDate. Expiration,
                                               // however, is passed to ParseDate even when its
                                               // value is null.
                                               Id = Utilities.SaveInt64(x1.Element(ns + "id")?.Value),
                                               Card = x1.Element(ns + "card")?.Value,
                                               Status = Int16.Parse(x1.Element(ns + "status")?.Value),
                                               FidelyCode = x1.Element(ns + "fidelyCode")?.Value,
                                               TotalExchangedPrizes = (x1.Elements(ns + "totalExchangedPrizes").Any() ? Int32.Parse(x1.Element(ns + "totalExchangedPrizes")?.Value) : 0),
                                               IdentityCard = x1.Element(ns + "identityCard")?.Value,
                                               Category = x1.Element(ns + "category")?.Value,
                                               Name = x1.Element(ns + "name")?.Value,
                                               Surname = x1.Element(ns + "surname")?.Value,
                                               Gender = x1.Element(ns + "gender")?.Value,
                                               Birthdate = (!string.IsNullOrEmpty(x1.Element(ns + "birthdate")?.Value) ? (DateTime?)Utilities.ParseDate(x1.Element(ns + "birthdate").Value) : null),
                                               Notes = x1.Element(ns + "notes")?.Value,
                                               UserName = x1.Element(ns + "userName")?.Value,
                                               Expiration = Utilities.ParseDate(x1.Element(ns + "expiration")?.Value),

                                               Privacy = (from x2 in x1.Descendants()
                                                           where x2.Name.LocalName == "privacy"
                                                           select new CustomerLoginPrivacy()
                                                           {
                                                               // Privacy comes from the first privacy element at
                                                               // any depth under customer, and First throws if
                                                               // there is none. Each flag is true only for the
                                                               // exact lowercase text true, so True, 1 or a missing
                                                               // element all give false.
                                                               UsedByGral = x2.Element(ns + "usedByGral")?.Value == "true",
                                                               UsedByOthers = (x2.Element(ns + "usedByOthers")?.Value == "true"),
                                                               UsedForPromotions = x2.Element(ns + "usedForPromotions")?.Value == "true",
                                                               UsedForStatistics = x2.Element(ns + "usedForStatistics")?.Value == "true",
                                                           }).First(),

                                               CardType = Int32.Parse(x1.Element(ns + "cardType")?.Value),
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
                                               MailContactData = x1.Element(ns + "mailContactData")?.Value,
                                               MobileContactData = x1.Element(ns + "mobileContactData")?.Value,
                                               TelephoneContactData = x1.Element(ns + "telephoneContactData")?.Value,
                                               FaxContactData = x1.Element(ns + "faxContactData")?.Value,
                                               Address = x1.Element(ns + "address")?.Value,
                                               AddressNumber = x1.Element(ns + "addressNumber")?.Value,
                                               AddressPrefix = x1.Element(ns + "addressPrefix")?.Value,
                                               Zip = x1.Element(ns + "zip")?.Value,
                                               GeoLat = Utilities.ConvertDouble(x1.Element(ns + "geo_lat")?.Value),
                                               GeoLong = Utilities.ConvertDouble(x1.Element(ns + "geo_long")?.Value),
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
                                               TotalManualDischargedPoints = Utilities.ConvertDouble(x1.Element(ns + "totalManualDischargedPoints")?.Value),
                                               TotalDischargedPointsInSale = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInSale")?.Value),
                                               TotalDischargedPointsInExchanged = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInExchanged")?.Value),
                                               TotalDischargedPointsInTransfer = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInTransfer")?.Value),
                                               DynamicFields = (from x2 in x1.Descendants()
                                                                where x2.Name.LocalName == "customerDynamicFields"
                                                                select new global::WSClient.Model.PersonalInfoDynamicField()
                                                                {
                                                                    // Dynamic fields are collected from every
                                                                    // customerDynamicFields element at any depth,
                                                                    // matched by local name. With none present the list
                                                                    // is empty rather than null.
                                                                    Id = Utilities.SaveInt64(x2.Element(ns + "id")?.Value),
                                                                    Value = x2.Element(ns + "value")?.Value
                                                                }).ToList(),

                                               BillingDataList = x1.Elements(ns + "billingData").Any() ? (from x2 in x1.Descendants(ns + "billingData")
                                                                  select new BillingData()
                                                                  {
                                                                      // Billing entries are built only when customer has a
                                                                      // direct billingData child, and otherwise the list
                                                                      // is empty. The entries themselves come from
                                                                      // billingData elements at any depth. Inside each,
                                                                      // kind, billingTarget, advancePercentPeriod and
                                                                      // totalMoneyInPeriod are read with .Value and no
                                                                      // null check, so a missing one throws
                                                                      // NullReferenceException. A non-integer kind makes
                                                                      // Int32.Parse throw FormatException.
                                                                      Kind = Int32.Parse(x2.Element(ns + "kind").Value),
                                                                      BillingTarget = Utilities.ConvertDouble(x2.Element(ns + "billingTarget").Value),
                                                                      AdvancePercentPeriod = Utilities.ConvertDouble(x2.Element(ns + "advancePercentPeriod").Value),
                                                                      TotalMoneyInPeriod = Utilities.ConvertDouble(x2.Element(ns + "totalMoneyInPeriod").Value),
                                                                  }).ToList() : new List<BillingData>(),

                                           }).First()
                                }).First());
            // The First and ToList calls fully materialize the result, so nothing is evaluated
            // lazily after it is returned.
            return result;
        }
    }
}
