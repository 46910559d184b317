/*
 * Builds the SOAP body that sends a customer's edited profile to the customer-area service, and
 * turns the reply into a ModifyCustomerRP holding the updated customer. Body lays out the fixed
 * fields with one string.Format call. It then appends a block per dynamic field, the social ids
 * and the closing tags, passing free-text values through Escape on the way. HandleResonde loads
 * the reply with relaxed character checks. It then maps the first ModifyCustomerResponse element,
 * and that element's first customer child, field by field onto a new Customer.
 */
using System.Xml;
using System;
using bravovan.CustomerArea.Response;
using System.IO;
using bravovan.Model;
using WSClient.Model;
using System.Xml.Linq;
using System.Linq;
using bravovan.Extensions;

namespace bravovan.CustomerArea.Request
{
    /// <summary>
    /// Sends through CustomerAreaRQ with ModifyCustomerRP as the reply type; the inherited Session
    /// value is what Body writes into fid:session.
    /// </summary>
    public class ModifyCustomerRQ : CustomerAreaRQ<ModifyCustomerRP>
    {
        /// <summary>
        /// Must be set before Body runs, because Body reads Customer, Customer.Privacy and
        /// Customer.DynamicFields without null checks. If any of them is null, Body throws
        /// NullReferenceException.
        /// </summary>
        public Customer Customer { get; set; }
        public ModifyCustomerRQ()
        {

        }

        /// <summary>
        /// Output order follows the template: profile fields, privacy flags, contact and address
        /// data and geo levels, then dynamic fields and social ids. The format string stops inside
        /// fid:customer, so the closing tags are appended only at the very end, after everything
        /// else.
        /// </summary>
        protected override string Body()
        {
            // Optional values follow two patterns. Values such as IdentityCard, Name, Notes,
            // Birthdate or the geo levels produce their whole element only when present, so
            // leaving them out leaves no tag. Values written into a fixed tag, such as gender,
            // mobile or address, always produce the tag; a null passes through Escape as null and
            // string.Format prints it as empty, giving <fid:gender></fid:gender>. MailContactData
            // is also dropped when it is an empty string, not only when null. Session, GeoLat,
            // GeoLong and Country go in unescaped through their default ToString.
            string result = string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                        <soapenv:Header/> 
                        <soapenv:Body>  
                            <fid:ModifyCustomerRequest>   
                                <fid:session>{1}</fid:session>    
                                <fid:customer>     
                                    {2}
                                    {3}
                                    {4}
                                    <fid:gender>{5}</fid:gender>
                                    {6}
                                    {7}
                                    <fid:privacy>            
                                        <fid:usedForPromotions>{8}</fid:usedForPromotions>             
                                        <fid:usedForStatistics>{9}</fid:usedForStatistics>              
                                        <fid:usedByOthers>{10}</fid:usedByOthers>               
                                    </fid:privacy>
                                    {11}
                                    <fid:mobileContactData>{12}</fid:mobileContactData>                  
                                    <fid:contactNameContactData>{13}</fid:contactNameContactData>                   
                                    <fid:telephoneContactData>{14}</fid:telephoneContactData>                    
                                    {15}
                                    <fid:address>{16}</fid:address>                      
                                    <fid:addressNumber>{17}</fid:addressNumber>                       
                                    <fid:addressPrefix>{18}</fid:addressPrefix>                        
                                    <fid:zip>{19}</fid:zip>
                                    <fid:geo_lat>{20}</fid:geo_lat>                          
                                    <fid:geo_long>{21}</fid:geo_long>
                                    <fid:country>{22}</fid:country>

                                    {23}
                                   {24}
                                   {25}
                                   {26}
                                   {27}",
                    Settings.CUSTOMER_AREA_NS,
                    this.Session,
                    Customer.IdentityCard != null ? "<fid:identityCard>" + Escape(Customer.IdentityCard) + "</fid:identityCard>" : "",
                    Customer.Name != null ? "<fid:name>" + Escape(Customer.Name) + "</fid:name>" : "",
                    Customer.Surname != null ? "<fid:surname>" + Escape(Customer.Surname) + "</fid:surname>" : "",
                    Escape(Customer.Gender),
                    Customer.Birthdate.HasValue ? "<fid:birthdate>" + Common.Utilities.DateFormat(Customer.Birthdate.Value) + "</fid:birthdate>" : "",
                    Customer.Notes != null ? "<fid:notes>" + Escape(Customer.Notes) + "</fid:notes>" : "",
                    Customer.Privacy.UsedForPromotions.ToLowerString(),
                    Customer.Privacy.UsedForStatistics.ToLowerString(),
                    Customer.Privacy.UsedByOthers.ToLowerString(),
                    Customer.MailContactData != null && Customer.MailContactData != "" ? "<fid:mailContactData>" + Escape(Customer.MailContactData) + "</fid:mailContactData>" : "",
                    Escape(Customer.MobileContactData),
                    Escape(Customer.ContactNameContactData),
                    Escape(Customer.TelephoneContactData),
                    Customer.FaxContactData != null ? "<fid:faxContactData>" + Escape(Customer.FaxContactData) + "</fid:faxContactData>" : "",
                    Escape(Customer.Address),
                    Escape(Customer.AddressNumber),
                    Escape(Customer.AddressPrefix),
                    Customer.Zip != null ? Escape(Customer.Zip) : "",
                    Customer.GeoLat,
                    Customer.GeoLong,
                    Customer.Country,
                    Customer.GeoLevel1.HasValue ? string.Format("<fid:geoLevel1>{0}</fid:geoLevel1>", Customer.GeoLevel1.Value) : "",
                    Customer.GeoLevel2.HasValue ? string.Format("<fid:geoLevel2>{0}</fid:geoLevel2>", Customer.GeoLevel2.Value) : "",
                    Customer.GeoLevel3.HasValue ? string.Format("<fid:geoLevel3>{0}</fid:geoLevel3>", Customer.GeoLevel3.Value) : "",
                    Customer.GeoLevel4.HasValue ? string.Format("<fid:geoLevel4>{0}</fid:geoLevel4>", Customer.GeoLevel4.Value) : "",
                    Customer.GeoLevel5.HasValue ? string.Format("<fid:geoLevel5>{0}</fid:geoLevel5>", Customer.GeoLevel5.Value) : "");

            // Each dynamic field becomes its own customerDynamicFields block with the raw Id and
            // the escaped Value; an empty list adds nothing. The blocks land after the geo levels
            // because they are appended to the already formatted string.
            foreach (PersonalInfoDynamicField dynamicField in Customer.DynamicFields)
            {
                result += string.Format(@"<fid:customerDynamicFields>
                                        <fid:id>{0}</fid:id>                                     
                                        <fid:value>{1}</fid:value>
                                    </fid:customerDynamicFields>", dynamicField.Id, Escape(dynamicField.Value));
            }

            // Each social id is written only when non-null. The newline-and-space strings between
            // them affect only layout, not the XML content. The verbatim literal at the end closes
            // customer, the request, Body and Envelope in that order.
            result += (Customer.FacebookId != null ? "<fid:facebookId>" + Escape(Customer.FacebookId) + "</fid:facebookId>" : "") +
                                    "\n                                    " +
                                    (Customer.TwitterId != null ? "<fid:twitterId>" + Escape(Customer.TwitterId) + "</fid:twitterId>" : "") +
                                    "\n                                    " +
                                    (Customer.InstagramId != null ? "<fid:instagramId>" + Escape(Customer.InstagramId) + "</fid:instagramId>" : "") +
                                    "            \n                                    " +
                                    (Customer.YoutubeId != null ? "<fid:youtubeId>" + Escape(Customer.YoutubeId) + "</fid:youtubeId>" : "") +
                                    @"
                                </fid:customer>
                            </fid:ModifyCustomerRequest>
                        </soapenv:Body>
                    </soapenv:Envelope> ";

            return result;
        }

        /// <summary>
        /// Turns any value into escaped XML text via ToString, so &amp;, &lt;, &gt;, quotes and
        /// apostrophes become entities. Null stays null, which callers can pass to string.Format,
        /// where it prints as empty.
        /// </summary>
        private static string Escape(object value)
        {
            return value == null ? null : System.Security.SecurityElement.Escape(value.ToString());
        }

        /// <summary>
        /// Expects a ModifyCustomerResponse element, matched by local name at any depth, whose
        /// children are in the customer-area namespace. First throws InvalidOperationException when
        /// that element, its customer child or the customer's privacy element is absent. Only the
        /// first match of each is used.
        /// </summary>
        protected override ModifyCustomerRP HandleResonde(string responseString)
        {
            // doc is assigned inside the using blocks, so both readers are disposed before the
            // query runs; the loaded tree no longer needs them.
            XDocument doc;
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CheckCharacters = false; // resolves replacement character

            // The string is wrapped in readers so the relaxed settings apply, since
            // XDocument.Parse takes no reader settings.
            using (var stringReader = new StringReader(responseString))
            {
                using (var xmlReader = XmlReader.Create(stringReader, settings))
                {
                    doc = XDocument.Load(xmlReader);
                }
            }

            // Child lookups need the expanded {namespace}local form; an element in any other
            // namespace comes back null.
            String ns = "{" + Settings.CUSTOMER_AREA_NS + "}";
            // answerCode, status, totalExchangedPrizes and cardType go through int.Parse or
            // short.Parse. A missing element passes null and throws ArgumentNullException, and
            // non-numeric text throws FormatException; for example, <fid:status>2</fid:status>
            // gives Status 2. The privacy flags are true only for the exact text "true", so "True"
            // or "1" read as false. Numeric and date fields go through the Common.Utilities
            // helpers, and plain strings stay null when absent. The customer must be a direct
            // child, while privacy and customerDynamicFields match at any depth under it; no
            // dynamic fields yields an empty list.
            return doc.Descendants()
              .Where(x => x.Name.LocalName == "ModifyCustomerResponse")
               .Select(x => new ModifyCustomerRP
               {
                   AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),
                   Customer = x.Elements().Where(x1 => x1.Name.LocalName == "customer")
                   .Select(x1 => new Customer
                   {
                       Id = Common.Utilities.SaveInt64(x1.Element(ns + "id")?.Value),
                       Card = x1.Element(ns + "card")?.Value,
                       Status = short.Parse(x1.Element(ns + "status")?.Value),
                       FidelyCode = x1.Element(ns + "fidelyCode")?.Value,
                       TotalExchangedPrizes = int.Parse(x1.Element(ns + "totalExchangedPrizes")?.Value),
                       IdentityCard = x1.Element(ns + "identityCard")?.Value,
                       Category = x1.Element(ns + "category")?.Value,
                       Name = x1.Element(ns + "name")?.Value,
                       Surname = x1.Element(ns + "surname")?.Value,
                       Gender = x1.Element(ns + "gender")?.Value,
                       Birthdate = Common.Utilities.ParseDate(x1.Element(ns + "birthdate")?.Value),
                       Notes = x1.Element(ns + "notes")?.Value,
                       UserName = x1.Element(ns + "userName")?.Value,
                       Privacy = x1.Descendants().Where(x2 => x2.Name.LocalName == "privacy")
                        .Select(x2 => new CustomerLoginPrivacy
                        {
                            UsedByGral = x2.Element(ns + "usedByGral")?.Value == "true",
                            UsedByOthers = x2.Element(ns + "usedByOthers")?.Value == "true",
                            UsedForPromotions = x2.Element(ns + "usedForPromotions")?.Value == "true",
                            UsedForStatistics = x2.Element(ns + "usedForStatistics")?.Value == "true",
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
                       MailContactData = x1.Element(ns + "mailContactData")?.Value,
                       MobileContactData = x1.Element(ns + "mobileContactData")?.Value,
                       TelephoneContactData = x1.Element(ns + "telephoneContactData")?.Value,
                       FaxContactData = x1.Element(ns + "faxContactData")?.Value,
                       Address = x1.Element(ns + "address")?.Value,
                       AddressNumber = x1.Element(ns + "addressNumber")?.Value,
                       AddressPrefix = x1.Element(ns + "addressPrefix")?.Value,
                       Zip = x1.Element(ns + "zip")?.Value,
                       GeoLat = Common.Utilities.ConvertDouble(x1.Element(ns + "geo_lat")?.Value),
                       GeoLong = Common.Utilities.ConvertDouble(x1.Element(ns + "geo_long")?.Value),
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
                       TotalManualDischargedPoints = Common.Utilities.ConvertDouble(x1.Element(ns + "totalManualDischargedPoints")?.Value),
                       TotalDischargedPointsInSale = Common.Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInSale")?.Value),
                       TotalDischargedPointsInExchanged = Common.Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInExchanged")?.Value),
                       TotalDischargedPointsInTransfer = Common.Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInTransfer")?.Value),
                       DynamicFields = x1.Descendants().Where(x2 => x2.Name.LocalName == "customerDynamicFields")
                               .Select(x2 => new PersonalInfoDynamicField
                               {
                                   Id = Common.Utilities.SaveInt64(x2.Element(ns + "id")?.Value),
                                   Value = x2.Element(ns + "value")?.Value,
                               }).ToList(),
                   }).First(),
               }).First();
        }
    }
}
