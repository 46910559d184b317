/*
 * Builds the SOAP request that asks the customer-area service to create a new card for a customer,
 * and reads the service's answer code back. Body writes the envelope as text in several segments,
 * appended in order. It starts with the session, the card and an optional node and invitor code.
 * Then comes the personal-info block: privacy flags, contact and address data, social ids, dynamic
 * fields, interest areas and account numbers. The closing tags come last. Text values go through
 * EscapeXml before they reach the markup. HandleResonde parses the reply and returns the answer
 * code of the first NewCardByCardResponse element.
 */
using System;
using WSClient.CustomerArea.Response;
using bravovan.CustomerArea;
using System.Xml.Linq;
using System.IO;
using System.Xml;
using System.Linq;
using System.Security;
using bravovan;
using bravovan.Extensions;
using WSClient.Model;
using static Common.Utilities;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Body writes the Session taken from CustomerAreaRQ into sessionID, and writes
    /// Settings.CUSTOMER_AREA_NS as the namespace bound to the fid prefix.
    /// </summary>
    public class NewCardByCardRQ : CustomerAreaRQ<NewCardByCardRP>
    {
        /// <summary>
        /// Optional: when null, Body writes no nodeId element at all.
        /// </summary>
        public Int64? NodeId { get; set; }
        public String Customer_Card { get; set; }
        /// <summary>
        /// Optional: when null, the invitor_code element is left out.
        /// </summary>
        public String Customer_InvitorCode { get; set; }
        /// <summary>
        /// Required, because Body reads its members without a null check. A null value here, or a
        /// null DynamicFieldList or InterestArea inside it, throws NullReferenceException.
        /// </summary>
        public CustomerPersonalInfo Customer_PersonalInfo { get; set; }

        public NewCardByCardRQ()
        {
        }

        protected override string Body()
        {

            // This first segment leaves personalInfo open, and each later segment continues it.
            // Only the last segment closes the envelope, so the segments can't be reordered or
            // dropped. Card, name, surname, gender and notes are always written. A null value
            // among them gives an empty element, because String.Format renders a null argument as
            // empty text. Session is inserted without escaping.
            var body = String.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:NewCardByCardRequest>
                             <fid:sessionID>{1}</fid:sessionID>
                             {2}
                             <fid:customer>
                                <fid:card>{3}</fid:card>
                                {4}
                                <fid:personalInfo>
                                   {5}
                                   <fid:name>{6}</fid:name>
                                   <fid:surname>{7}</fid:surname>
                                   <fid:gender>{8}</fid:gender>
                                   {9}
                                   <fid:notes>{10}</fid:notes>", Settings.CUSTOMER_AREA_NS, Session, NodeId.HasValue ? String.Format("<fid:nodeId>{0}</fid:nodeId>", NodeId) : "", EscapeXml(Customer_Card), Customer_InvitorCode != null ? "<fid:invitor_code>" + EscapeXml(Customer_InvitorCode) + "</fid:invitor_code>" : "", Customer_PersonalInfo.IdentityCard != null ? "<fid:identityCard>" + EscapeXml(Customer_PersonalInfo.IdentityCard) + "</fid:identityCard>" : "", EscapeXml(Customer_PersonalInfo.Name), EscapeXml(Customer_PersonalInfo.Surname), EscapeXml(Customer_PersonalInfo.Gender), Customer_PersonalInfo.Birthdate.HasValue ? "<fid:birthdate>" + DateFormat(Customer_PersonalInfo.Birthdate.Value) + "</fid:birthdate>" : "", EscapeXml(Customer_PersonalInfo.Notes));


            // The privacy block is written only when Privacy is set. Each nullable flag inside it
            // appears only when it has a value, so a Privacy with every flag null still yields an
            // empty privacy element.
            if (Customer_PersonalInfo.Privacy != null)
            {

                body = body + String.Format(@"<fid:privacy>
                                      {0}
                                      {1}
                                      {2}
                                      {3}
                                      {4}
                                      {5}
                                   </fid:privacy>", Customer_PersonalInfo.Privacy.Flags.HasValue ? String.Format("<fid:flags>{0}</fid:flags>", Customer_PersonalInfo.Privacy.Flags.Value) : "", Customer_PersonalInfo.Privacy.UsedForPromotions.HasValue ? "<fid:usedForPromotions>" + Customer_PersonalInfo.Privacy.UsedForPromotions.Value.ToLowerString() + "</fid:usedForPromotions>" : "", Customer_PersonalInfo.Privacy.UsedForStatistics.HasValue ? "<fid:usedForStatistics>" + Customer_PersonalInfo.Privacy.UsedForStatistics.Value.ToLowerString() + "</fid:usedForStatistics>" : "", Customer_PersonalInfo.Privacy.UsedByOthers.HasValue ? "<fid:usedByOthers>" + Customer_PersonalInfo.Privacy.UsedByOthers.Value.ToLowerString() + "</fid:usedByOthers>" : "", Customer_PersonalInfo.Privacy.CanGetCurrentLocation.HasValue ? "<fid:canGetCurrentLocation>" + Customer_PersonalInfo.Privacy.CanGetCurrentLocation.Value.ToLowerString() + "</fid:canGetCurrentLocation>" : "", Customer_PersonalInfo.Privacy.CanComunicaVerification.HasValue ? "<fid:canComunicaVerification>" + Customer_PersonalInfo.Privacy.CanComunicaVerification.Value.ToLowerString() + "</fid:canComunicaVerification>" : "");

            }

            // Mobile contact data is always written and gives an empty element when null. Mail,
            // telephone, fax, the address parts and zip appear only when non-null. Country and the
            // five geo levels appear only when they hold a value.
            body = body + String.Format(@"{0}
                                   <fid:mobileContactData>{1}</fid:mobileContactData>
                                   {2}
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
                                   ", Customer_PersonalInfo.MailContactData != null ? "<fid:mailContactData>" + EscapeXml(Customer_PersonalInfo.MailContactData) + "</fid:mailContactData>" : "", EscapeXml(Customer_PersonalInfo.MobileContactData), Customer_PersonalInfo.TelephoneContactData != null ? "<fid:telephoneContactData>" + EscapeXml(Customer_PersonalInfo.TelephoneContactData) + "</fid:telephoneContactData>" : "", Customer_PersonalInfo.FaxContactData != null ? "<fid:faxContactData>" + EscapeXml(Customer_PersonalInfo.FaxContactData) + "</fid:faxContactData>" : "", Customer_PersonalInfo.Address != null ? "<fid:address>" + EscapeXml(Customer_PersonalInfo.Address) + "</fid:address>" : "", Customer_PersonalInfo.AddressNumber != null ? "<fid:addressNumber>" + EscapeXml(Customer_PersonalInfo.AddressNumber) + "</fid:addressNumber>" : "", Customer_PersonalInfo.AddressPrefix != null ? "<fid:addressPrefix>" + EscapeXml(Customer_PersonalInfo.AddressPrefix) + "</fid:addressPrefix>" : "", Customer_PersonalInfo.Zip != null ? "<fid:zip>" + EscapeXml(Customer_PersonalInfo.Zip) + "</fid:zip>" : "", Customer_PersonalInfo.Country.HasValue ? String.Format("<fid:country>{0}</fid:country>", Customer_PersonalInfo.Country) : "", Customer_PersonalInfo.GeoLevel1.HasValue ? String.Format("<fid:geoLevel1>{0}</fid:geoLevel1>", Customer_PersonalInfo.GeoLevel1.Value) : "", Customer_PersonalInfo.GeoLevel2.HasValue ? String.Format("<fid:geoLevel2>{0}</fid:geoLevel2>", Customer_PersonalInfo.GeoLevel2.Value) : "", Customer_PersonalInfo.GeoLevel3.HasValue ? String.Format("<fid:geoLevel3>{0}</fid:geoLevel3>", Customer_PersonalInfo.GeoLevel3.Value) : "", Customer_PersonalInfo.GeoLevel4.HasValue ? String.Format("<fid:geoLevel4>{0}</fid:geoLevel4>", Customer_PersonalInfo.GeoLevel4.Value) : "", Customer_PersonalInfo.GeoLevel5.HasValue ? String.Format("<fid:geoLevel5>{0}</fid:geoLevel5>", Customer_PersonalInfo.GeoLevel5.Value) : "");

            // Each social id gets an element only when it is non-null. This segment adds no
            // closing tags, so personalInfo is still open afterwards.
            body = body + String.Format(@"
                                   {0}
                                   {1}
                                   {2}
                                   {3}
                                   ", Customer_PersonalInfo.FacebookId != null ? "<fid:facebookId>" + EscapeXml(Customer_PersonalInfo.FacebookId) + "</fid:facebookId>" : "", Customer_PersonalInfo.TwitterId != null ? "<fid:twitterId>" + EscapeXml(Customer_PersonalInfo.TwitterId) + "</fid:twitterId>" : "", Customer_PersonalInfo.InstagramId != null ? "<fid:instagramId>" + EscapeXml(Customer_PersonalInfo.InstagramId) + "</fid:instagramId>" : "", Customer_PersonalInfo.YoutubeId != null ? "<fid:youtubeId>" + EscapeXml(Customer_PersonalInfo.YoutubeId) + "</fid:youtubeId>" : "");

            // Writes one customerDynamicFields element per entry, in list order, and nothing for
            // an empty list. Only Value is escaped; Id is written as it formats.
            foreach (PersonalInfoDynamicField d in Customer_PersonalInfo.DynamicFieldList)
            {

                body = body + String.Format(@"<fid:customerDynamicFields>
                                      <fid:id>{0}</fid:id>
                                      <fid:value>{1}</fid:value>
                                   </fid:customerDynamicFields>", d.Id, EscapeXml(d.Value));
            }

            // Writes one interestAreas element per entry, in list order, and none for an empty
            // list.
            foreach (PersonalInfoInterestArea a in Customer_PersonalInfo.InterestArea)
            {

                // Active is written in lower case, the form used for privacy flags.
                body = body + String.Format(@"<fid:interestAreas>
                                      <fid:id>{0}</fid:id>
                                      <fid:active>{1}</fid:active>
                                   </fid:interestAreas>", a.Id, a.Active.ToLowerString());
            }

            // Account number and frequent flyer number are the last optional children. This
            // segment then closes personalInfo, customer, the request element, the body and the
            // envelope.
            body = body + String.Format(@"{0}
                                   {1}
                                </fid:personalInfo>
                             </fid:customer>
                          </fid:NewCardByCardRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>", Customer_PersonalInfo.AccountNumber != null ? "<fid:accountNumber>" + EscapeXml(Customer_PersonalInfo.AccountNumber) + "</fid:accountNumber>" : "", Customer_PersonalInfo.FrequentFlyerNumber != null ? "<fid:frequentFlyerNumber>" + EscapeXml(Customer_PersonalInfo.FrequentFlyerNumber) + "</fid:frequentFlyerNumber>" : "");


            return body;
        }

        /// <summary>
        /// The response element is matched by local name alone, but answerCode is looked up in the
        /// CUSTOMER_AREA_NS namespace. With several responses, the first in document order is used.
        /// If there is none, First throws InvalidOperationException. A missing answerCode hands
        /// null to int.Parse, which throws ArgumentNullException, and a non-numeric code throws
        /// FormatException.
        /// </summary>
        protected override NewCardByCardRP HandleResonde(string responseString)
        {
            XDocument xmlDoc;
            // Turning off CheckCharacters lets the reader load a reply that holds characters
            // outside the XML character range, instead of throwing on them.
            XmlReaderSettings settings = new System.Xml.XmlReaderSettings()
            {
                CheckCharacters = false
            };

            using (StringReader textReader = new StringReader(responseString))
            {
                using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
                {
                    xmlDoc = XDocument.Load(xmlReader);
                }
            }

            // Uses the "{namespace}" string form that XName accepts, so appending a local name
            // such as "answerCode" yields the expanded element name.
            var ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            return (from response in xmlDoc.Descendants().Where(x => x.Name.LocalName == "NewCardByCardResponse")
                    select new NewCardByCardRP()
                    {
                        AnswerCode = int.Parse(response.Element(ns + "answerCode")?.Value)
                    })?.First();
        }

        /// <summary>
        /// Converts a non-string with ToString, then replaces &lt;, &gt;, &amp;, " and ' with
        /// entity references, so "A&amp;B" becomes "A&amp;amp;B". Null stays null, and it later
        /// formats as empty text.
        /// </summary>
        private static string EscapeXml(object value)
        {
            return value == null ? null : SecurityElement.Escape(value.ToString());
        }
    }
}
