/*
 * Builds the SOAP request for the customer area's GetMLMInfo operation and turns its XML reply
 * into a GetMLMInfoRP holding an answer code, a list of inferior-level customers and optional
 * pagination. The class plugs into the generic CustomerAreaRQ base by overriding two hooks. Body
 * produces the envelope text from the inherited Session and the optional Pagination, and
 * HandleResonde parses the raw response string. Both rely on bravovan.Settings.CUSTOMER_AREA_NS,
 * which is bound to the fid prefix in the request and is the namespace every child field of the
 * reply must carry. Malformed or incomplete replies surface as exceptions rather than partial
 * results.
 */
using bravovan.CustomerArea;
using bravovan.Model;
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using static Common.Utilities;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// The generic argument ties this request to GetMLMInfoRP, the type HandleResonde must return.
    /// </summary>
    public class GetMLMInfoRQ : CustomerAreaRQ<GetMLMInfoRP>
    {
        /// <summary>
        /// Optional paging input. When it is null the request carries no pagination element, and
        /// when it is set its toXMLString output is inserted verbatim into the request body.
        /// </summary>
        public Pagination Pagination { get; set; }

        public GetMLMInfoRQ() : base() { }

        /// <summary>
        /// Returns the whole SOAP 1.1 envelope as a string, with the fid prefix bound to the
        /// customer-area namespace so that GetMLMInfoRequest and sessionID belong to it.
        /// </summary>
        protected override string Body()
        {
            // Values are interpolated as they stand: Session is written directly between the
            // sessionID tags, and a null Pagination becomes an empty string, so the request
            // element then holds only the session ID.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{bravovan.Settings.CUSTOMER_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetMLMInfoRequest>
                                 <fid:sessionID>{Session}</fid:sessionID>
                                {(Pagination != null ? Pagination.toXMLString() : "")}
                              </fid:GetMLMInfoRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        /// <summary>
        /// All result fields are read in one LINQ projection that runs when the inner ToList and
        /// First calls materialize it. answerCode, status, customer_area_status and cardType go
        /// through int.Parse or short.Parse. A missing element therefore throws
        /// NullReferenceException for answerCode and ArgumentNullException for the others, and
        /// non-numeric text throws FormatException. Privacy uses First, so a customer with no
        /// privacy element throws. The four privacy flags are true only for the exact text "true",
        /// so "True" or "1" read as false. totalExchangedPrizes falls back to 0 when absent,
        /// birthdate and activationDate become null when missing or empty, and no
        /// customerDynamicFields gives an empty list.
        /// </summary>
        protected override GetMLMInfoRP HandleResonde(string responseString)
        {
            // Para evitar error con caracteres inválidos, usar XmlReader con CheckCharacters = false
            XDocument doc;
            // With CheckCharacters off, the reader accepts characters that XML 1.0 disallows, such
            // as control characters, instead of throwing XmlException as a default reader would.
            var xmlReaderSettings = new XmlReaderSettings { CheckCharacters = false };
            using (var sr = new System.IO.StringReader(responseString))
            using (var reader = XmlReader.Create(sr, xmlReaderSettings))
            {
                // Load reads the whole document into memory inside the using block, so doc stays
                // usable after the reader and the StringReader are disposed.
                doc = XDocument.Load(reader);
            }
            // Wrapping the namespace URI in braces makes ns plus a local name an expanded name
            // that converts implicitly to XName, for example "{uri}answerCode". An element in
            // another namespace, or in none, is then not found by Element. Matching is also
            // case-sensitive, so the pagination reader needs InitLimit with a capital I, while its
            // other four fields are camel-case. If any of those five is missing,
            // NullReferenceException is thrown.
            string ns = "{" + bravovan.Settings.CUSTOMER_AREA_NS + "}";

            // The response root is found by local name alone, so any namespace prefix matches, but
            // child fields are read with the namespace in ns and must be in it. The outer First()
            // throws InvalidOperationException when no GetMLMInfoResponse element exists; a
            // response with no pagination element leaves Pagination null.
            return doc.Descendants().Where(x1 => x1.Name.LocalName == "GetMLMInfoResponse").Select(x => new GetMLMInfoRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                InferiorLevelCustomers = x.Descendants().Where(x1 => x1.Name.LocalName == "inferiorLevelCustomers").Select(x1 => new InferiorLevelCustomer
                {
                    Id = SaveInt64(x1.Element(ns + "id")?.Value),
                    Card = x1.Element(ns + "card")?.Value,
                    Status = short.Parse(x1.Element(ns + "status")?.Value),
                    Customer_area_status = short.Parse(x1.Element(ns + "customer_area_status")?.Value),
                    FidelyCode = x1.Element(ns + "fidelyCode")?.Value,
                    ZoneId = SaveInt64(x1.Element(ns + "zoneId")?.Value),
                    TotalExchangedPrizes = x1.Elements(ns + "totalExchangedPrizes").Any() ? int.Parse(x1.Element(ns + "totalExchangedPrizes")?.Value) : 0,
                    IdentityCard = x1.Element(ns + "identityCard")?.Value,
                    Category = x1.Element(ns + "category")?.Value,
                    Name = x1.Element(ns + "name")?.Value,
                    Surname = x1.Element(ns + "surname")?.Value,
                    Gender = x1.Element(ns + "gender")?.Value,
                    Birthdate = !string.IsNullOrEmpty(x1.Element(ns + "birthdate")?.Value) ? ParseDate(x1.Element(ns + "birthdate").Value) : (DateTime?)null,
                    Notes = x1.Element(ns + "notes")?.Value,
                    UserName = x1.Element(ns + "userName")?.Value,
                    Expiration = ParseDate(x1.Element(ns + "expiration")?.Value),
                    Privacy = x1.Descendants().Where(x2 => x2.Name.LocalName == "privacy").Select(x2 => new CustomerLoginPrivacy
                    {
                        UsedByGral = x2.Element(ns + "usedByGral")?.Value == "true",
                        UsedByOthers = x2.Element(ns + "usedByOthers")?.Value == "true",
                        UsedForPromotions = x2.Element(ns + "usedForPromotions")?.Value == "true",
                        UsedForStatistics = x2.Element(ns + "usedForStatistics")?.Value == "true",
                    }).First(),
                    CardType = int.Parse(x1.Element(ns + "cardType")?.Value),
                    LanguageId = SaveInt64(x1.Element(ns + "languageId")?.Value),
                    PointsCharged = ConvertDouble(x1.Element(ns + "pointsCharged")?.Value),
                    PointsChargedCount = ConvertDouble(x1.Element(ns + "pointsChargedCount")?.Value),
                    PointsUsed = ConvertDouble(x1.Element(ns + "pointsUsed")?.Value),
                    PointsUsedCount = ConvertDouble(x1.Element(ns + "pointsUsedCount")?.Value),
                    PointsStatusCharged = ConvertDouble(x1.Element(ns + "pointsStatusCharged")?.Value),
                    GeoLevel1 = SaveInt64(x1.Element(ns + "geoLevel1")?.Value),
                    GeoLevel2 = SaveInt64(x1.Element(ns + "geoLevel2")?.Value),
                    GeoLevel3 = SaveInt64(x1.Element(ns + "geoLevel3")?.Value),
                    GeoLevel4 = SaveInt64(x1.Element(ns + "geoLevel4")?.Value),
                    GeoLevel5 = SaveInt64(x1.Element(ns + "geoLevel5")?.Value),
                    PointsMLMCharged = ConvertDouble(x1.Element(ns + "pointsMLMCharged")?.Value),
                    PointsStatusUsed = ConvertDouble(x1.Element(ns + "pointsStatusUsed")?.Value),
                    PointsMLMUsed = ConvertDouble(x1.Element(ns + "pointsMLMUsed")?.Value),
                    CreditsCharged = ConvertDouble(x1.Element(ns + "creditsCharged")?.Value),
                    CreditsUsed = ConvertDouble(x1.Element(ns + "creditsUsed")?.Value),
                    CreditsGiftCharged = ConvertDouble(x1.Element(ns + "creditsGiftCharged")?.Value),
                    MailContactData = x1.Element(ns + "mailContactData")?.Value,
                    MobileContactData = x1.Element(ns + "mobileContactData")?.Value,
                    TelephoneContactData = x1.Element(ns + "telephoneContactData")?.Value,
                    FaxContactData = x1.Element(ns + "faxContactData")?.Value,
                    Address = x1.Element(ns + "address")?.Value,
                    AddressNumber = x1.Element(ns + "addressNumber")?.Value,
                    AddressPrefix = x1.Element(ns + "addressPrefix")?.Value,
                    Zip = x1.Element(ns + "zip")?.Value,
                    Balance_points = ConvertDouble(x1.Element(ns + "balance_points")?.Value),
                    Balance_credits = ConvertDouble(x1.Element(ns + "balance_credits")?.Value),
                    Balance_status_points = ConvertDouble(x1.Element(ns + "balance_status_points")?.Value),
                    PointsToExpire = ConvertDouble(x1.Element(ns + "pointsToExpire")?.Value),
                    ExpiredPoints = ConvertDouble(x1.Element(ns + "expiredPoints")?.Value),
                    DynamicFields = x1.Descendants().Where(x2 => x2.Name.LocalName == "customerDynamicFields").Select(x2 => new PersonalInfoDynamicField
                    {
                        Id = SaveInt64(x2.Element(ns + "id")?.Value),
                        Value = x2.Element(ns + "value")?.Value
                    }).ToList(),
                    ActivationDate = !string.IsNullOrEmpty(x1.Element(ns + "activationDate")?.Value) ? ParseDate(x1.Element(ns + "activationDate").Value) : (DateTime?)null
                }).ToList(),
                Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination").Select(x1 => new Pagination
                {
                    InitLimit = int.Parse(x1.Element(ns + "InitLimit").Value),
                    RowCount = int.Parse(x1.Element(ns + "rowCount").Value),
                    RecordsTotal = int.Parse(x1.Element(ns + "recordsTotal").Value),
                    ActualPage = int.Parse(x1.Element(ns + "actualPage").Value),
                    TotalPages = int.Parse(x1.Element(ns + "totalPages").Value),
                }).FirstOrDefault()
            }).First();
        }
    }
}
