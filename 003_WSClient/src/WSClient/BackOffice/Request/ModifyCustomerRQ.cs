/*
 * Sends a full customer record to the back office's SOAP ModifyCustomerRequest and reads back the
 * answer code. Body assembles the envelope in three steps: one format string with fifty
 * placeholders writes the session, the customer's fixed fields and each optional personal-info
 * element; two loops append the dynamic fields and interest areas; a closing string ends the open
 * tags. XmlText escapes the free-text values on the way in. HandleResonde parses the reply and
 * returns the answerCode of the first ModifyCustomerResponse.
 */
using bravovan;
using bravovan.BackOffice;
using bravovan.Extensions;
using bravovan.CustomerArea.Response;
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using WSClient.Model;

namespace WSClient.BackOffice.Request
{
    /// <summary>
    /// Every field of Customer is sent: null ones are either omitted or written empty as set out in
    /// Body, and the fid1:privacy element is written even when all ten of its values are null.
    /// </summary>
    public class ModifyCustomerRQ : BackOfficeRQ<ModifyCustomerRP>
    {
        /// <summary>
        /// Must be set before Body runs, with non-null PersonalInfo, Privacy, DynamicFieldList and
        /// InterestArea, since Body dereferences or iterates all of them without checks.
        /// </summary>
        public CustomerTerminal Customer { get; set; }

        public ModifyCustomerRQ()
        {

        }

        /// <summary>
        /// Builds the envelope as one string. The format template ends inside fid1:personalInfo
        /// with its tags still open; the two loops then append the dynamic fields and interest
        /// areas, and the final string closes personalInfo, customer, the request, Body and
        /// Envelope. The loops must stay before that closing step or the repeated elements would
        /// fall outside personalInfo. Element order follows the placeholder order, so a new
        /// optional element needs a placeholder in the template and an argument at the matching
        /// position.
        /// </summary>
        protected override string Body()
        {
            // {0} and {1} are the namespaces bound to fid and fid1, {2} the session and {3} to
            // {13} the customer's own fields; these, and name and surname at {16} and {17}, are
            // always written, so a null value yields an empty element because XmlText maps null to
            // an empty string. Each of the other 34 arguments is a whole element or an empty
            // string: ForeignId "" still sends an empty foreignId element, while IdentityCard and
            // the four social ids are dropped when null or empty, and every other optional field
            // only when null.
            var body =
            string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}' xmlns:fid1='{1}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:ModifyCustomerRequest>
                                 <fid:sessionID>{2}</fid:sessionID>
                                 <fid:customer>
                                    <fid1:id>{3}</fid1:id>
                                    <fid1:campaignId>{4}</fid1:campaignId>
                                    <fid1:card>{5}</fid1:card>
                                    <fid1:status>{6}</fid1:status>
                                    <fid1:fidelyCode>{7}</fid1:fidelyCode>
                                    <fid1:parentCustomerId>{8}</fid1:parentCustomerId>
                                    <fid1:mlmCustomerId>{9}</fid1:mlmCustomerId>
                                    <fid1:mlmCustomerCard>{10}</fid1:mlmCustomerCard>
                                    <fid1:zoneId>{11}</fid1:zoneId>
                                    <fid1:zoneForeignId>{12}</fid1:zoneForeignId>
                                    <fid1:customer_area_status>{13}</fid1:customer_area_status>
                                    <fid1:personalInfo>
                                       {14}
                                       {15}
                                       <fid1:name>{16}</fid1:name>
                                       <fid1:surname>{17}</fid1:surname>
                                       {18}
                                       {19}
                                       {20}
                                       {21}
                                       <fid1:privacy>
                                          {22}
                                          {23}
                                          {24}
                                          {25}
                                          {26}
                                          {27}

                                          {28}
                                          {29}
                                          {30}
                                          {31}
                                       </fid1:privacy>
                                       {32}
                                       {33}
                                       {34}
                                       {35}
                                       {36}
                                       {37}
                                       {38}
                                       {39}
                                       {40}
                                       

                                       {41}
                                       {42}
                                       {43}
                                       {44}
                                       {45}

                                       {46}
                                       {47}
                                       {48}
                                       {49}", Settings.BACK_OFFICE_NS, Settings.BACK_OFFICE_NS2,
                                       XmlText(SessionID),
                                       XmlText(Customer.Id),
                                       XmlText(Customer.CampaignId),
                                       XmlText(Customer.Card),
                                       XmlText(Customer.Status),
                                       XmlText(Customer.FidelyCode),
                                       XmlText(Customer.ParentCustomerId),
                                       XmlText(Customer.MlmCustomerId),
                                       XmlText(Customer.MlmCustomerCard),
                                       XmlText(Customer.ZoneId),
                                       XmlText(Customer.ZoneForeignId),
                                       XmlText(Customer.Customer_area_status),
                                       (Customer.PersonalInfo.ForeignId != null ? "<fid1:foreignId>"+XmlText(Customer.PersonalInfo.ForeignId)+"</fid1:foreignId>" : ""),
                                       (!string.IsNullOrEmpty(Customer.PersonalInfo.IdentityCard) ? "<fid1:identityCard>"+XmlText(Customer.PersonalInfo.IdentityCard)+"</fid1:identityCard>" : ""),
                                       XmlText(Customer.PersonalInfo.Name),
                                       XmlText(Customer.PersonalInfo.Surname),
                                       (Customer.PersonalInfo.Gender != null ? ("<fid1:gender>"+XmlText(Customer.PersonalInfo.Gender)+"</fid1:gender>") : ""),
                                       (Customer.PersonalInfo.Birthdate != null ? ("<fid1:birthdate>"+Common.Utilities.DateFormat(Customer.PersonalInfo.Birthdate.Value)+"</fid1:birthdate>") : ""),
                                       (Customer.PersonalInfo.Notes != null ? ("<fid1:notes>"+XmlText(Customer.PersonalInfo.Notes)+"</fid1:notes>") : ""),
                                       (Customer.PersonalInfo.UserName != null ? ("<fid1:userName>"+XmlText(Customer.PersonalInfo.UserName)+"</fid1:userName>") : ""),
                                       (Customer.PersonalInfo.Privacy.Flags != null ? string.Format("<fid1:flags>{0}</fid1:flags>",  Customer.PersonalInfo.Privacy.Flags.Value) : ""),
                                       (Customer.PersonalInfo.Privacy.UsedForPromotions != null ? "<fid1:usedForPromotions>" + Customer.PersonalInfo.Privacy.UsedForPromotions.Value.ToLowerString() + "</fid1:usedForPromotions>" : ""), 
                                       (Customer.PersonalInfo.Privacy.UsedForStatistics != null ? "<fid1:usedForStatistics>" + Customer.PersonalInfo.Privacy.UsedForStatistics.Value.ToLowerString() + "</fid1:usedForStatistics>" : ""), 
                                       (Customer.PersonalInfo.Privacy.UsedByOthers != null ? "<fid1:usedByOthers>" + Customer.PersonalInfo.Privacy.UsedByOthers.Value.ToLowerString() + "</fid1:usedByOthers>" : ""),
                                       (Customer.PersonalInfo.Privacy.CanGetCurrentLocation != null ? "<fid1:canGetCurrentLocation>" + Customer.PersonalInfo.Privacy.CanGetCurrentLocation.Value.ToLowerString() + "</fid1:canGetCurrentLocation>" : ""), 
                                       (Customer.PersonalInfo.Privacy.CanComunicaVerification != null ? "<fid1:canComunicaVerification>" + Customer.PersonalInfo.Privacy.CanComunicaVerification.Value.ToLowerString() + "</fid1:canComunicaVerification>" : ""),
                                       (Customer.PersonalInfo.Privacy.ExpDateUsedProm != null ? "<fid1:expDateUsedProm>" + Common.Utilities.DateFormat(Customer.PersonalInfo.Privacy.ExpDateUsedProm.Value) + "</fid1:expDateUsedProm>" : ""),
                                       (Customer.PersonalInfo.Privacy.ExpDateUsedStatis != null ? "<fid1:expDateUsedStatis>" + Common.Utilities.DateFormat(Customer.PersonalInfo.Privacy.ExpDateUsedStatis.Value) + "</fid1:expDateUsedStatis>" : ""),
                                       (Customer.PersonalInfo.Privacy.ExpDateUsedOthers != null ? "<fid1:expDateUsedOthers>" + Common.Utilities.DateFormat(Customer.PersonalInfo.Privacy.ExpDateUsedOthers.Value) + "</fid1:expDateUsedOthers>" : ""),
                                       (Customer.PersonalInfo.Privacy.ExpDateUsedGen != null ? "<fid1:expDateUsedGen>" + Common.Utilities.DateFormat(Customer.PersonalInfo.Privacy.ExpDateUsedGen.Value) + "</fid1:expDateUsedGen>" : ""),
                                       (Customer.PersonalInfo.MailContactData != null ? ("<fid1:mailContactData>"+XmlText(Customer.PersonalInfo.MailContactData)+"</fid1:mailContactData>") : ""),
                                       (Customer.PersonalInfo.MobileContactData != null ? ("<fid1:mobileContactData>"+XmlText(Customer.PersonalInfo.MobileContactData)+"</fid1:mobileContactData>") : ""),
                                       (Customer.PersonalInfo.TelephoneContactData != null ? ("<fid1:telephoneContactData>"+XmlText(Customer.PersonalInfo.TelephoneContactData)+"</fid1:telephoneContactData>") : ""),
                                       (Customer.PersonalInfo.FaxContactData != null ? ("<fid1:faxContactData>"+XmlText(Customer.PersonalInfo.FaxContactData)+"</fid1:faxContactData>") : ""),
                                       (Customer.PersonalInfo.Address != null ? ("<fid1:address>"+XmlText(Customer.PersonalInfo.Address)+"</fid1:address>") : ""),
                                       (Customer.PersonalInfo.AddressNumber != null ? ("<fid1:addressNumber>"+XmlText(Customer.PersonalInfo.AddressNumber)+"</fid1:addressNumber>") : ""),
                                       (Customer.PersonalInfo.AddressPrefix != null ? ("<fid1:addressPrefix>"+XmlText(Customer.PersonalInfo.AddressPrefix)+"</fid1:addressPrefix>") : ""),
                                       (Customer.PersonalInfo.Zip != null ? ("<fid1:zip>"+XmlText(Customer.PersonalInfo.Zip)+"</fid1:zip>") : ""),
                                       (Customer.PersonalInfo.Country != null ? string.Format("<fid1:country>{0}</fid1:country>", Customer.PersonalInfo.Country.Value) : ""),
                                       (Customer.PersonalInfo.GeoLevel1 != null ? string.Format("<fid1:geoLevel1>{0}</fid1:geoLevel1>", Customer.PersonalInfo.GeoLevel1.Value) : ""),
                                       (Customer.PersonalInfo.GeoLevel2 != null ? string.Format("<fid1:geoLevel2>{0}</fid1:geoLevel2>", Customer.PersonalInfo.GeoLevel2.Value) : ""),
                                       (Customer.PersonalInfo.GeoLevel3 != null ? string.Format("<fid1:geoLevel3>{0}</fid1:geoLevel3>", Customer.PersonalInfo.GeoLevel3.Value) : ""),
                                       (Customer.PersonalInfo.GeoLevel4 != null ? string.Format("<fid1:geoLevel4>{0}</fid1:geoLevel4>", Customer.PersonalInfo.GeoLevel4.Value) : ""),
                                       (Customer.PersonalInfo.GeoLevel5 != null ? string.Format("<fid1:geoLevel5>{0}</fid1:geoLevel5>", Customer.PersonalInfo.GeoLevel5.Value) : ""),
                                       (Customer.PersonalInfo.FacebookId != null && Customer.PersonalInfo.FacebookId != "" ? ("<fid1:facebookId>"+XmlText(Customer.PersonalInfo.FacebookId)+"</fid1:facebookId>") : ""),
                                       (Customer.PersonalInfo.TwitterId != null && Customer.PersonalInfo.TwitterId != "" ? ("<fid1:twitterId>"+XmlText(Customer.PersonalInfo.TwitterId)+"</fid1:twitterId>") : ""),
                                       (Customer.PersonalInfo.InstagramId != null && Customer.PersonalInfo.InstagramId != "" ? ("<fid1:instagramId>"+XmlText(Customer.PersonalInfo.InstagramId)+"</fid1:instagramId>") : ""),
                                       (Customer.PersonalInfo.YoutubeId != null && Customer.PersonalInfo.YoutubeId != "" ? ("<fid1:youtubeId>"+XmlText(Customer.PersonalInfo.YoutubeId)+"</fid1:youtubeId>") : ""));


            // Each dynamic field becomes one customerDynamicFields element with its id and value,
            // appended in list order; a null Value is sent as an empty fid1:value, an empty list
            // adds nothing, and a null list throws NullReferenceException here.
            foreach (PersonalInfoDynamicField dynamicField in Customer.PersonalInfo.DynamicFieldList)
            {
                body += string.Format(@"<fid1:customerDynamicFields>
                                            <fid1:id>{0}</fid1:id>
                                            <fid1:value>{1}</fid1:value>
                                        </fid1:customerDynamicFields>", XmlText(dynamicField.Id), XmlText(dynamicField.Value != null ? dynamicField.Value : ""));
            }

            // Interest areas follow the dynamic fields, one interestAreas element each in list
            // order, with the id escaped through XmlText.
            foreach (PersonalInfoInterestArea interestArea in Customer.PersonalInfo.InterestArea)
            {
                // Active goes through ToLowerString, as the privacy flags do.
                body += string.Format(@"<fid1:interestAreas>
                                            <fid1:id>{0}</fid1:id>
                                            <fid1:active>{1}</fid1:active>
                                       </fid1:interestAreas>", XmlText(interestArea.Id), interestArea.Active.ToLowerString());
            }


            // Closes the tags left open by the template, innermost first; the newlines and spaces
            // only mimic indentation and carry no meaning in the XML.
            body += "</fid1:personalInfo>\n" +
                                 "                                 </fid:customer>\n" +
                              "                              </fid:ModifyCustomerRequest>\n" +
                           "                           </soapenv:Body>\n" +
                        "                        </soapenv:Envelope>";

            return body;
        }

        /// <summary>
        /// Converts any value to text, with null giving an empty string, then escapes &amp;, &lt;,
        /// &gt;, quotes and apostrophes so free text cannot break the markup. Values that bypass
        /// it: dates go through Common.Utilities.DateFormat, booleans through ToLowerString, and
        /// the nullable Flags, Country and GeoLevel values are formatted directly by string.Format.
        /// </summary>
        private static string XmlText(object value)
        {
            return SecurityElement.Escape(Convert.ToString(value));
        }

        /// <summary>
        /// Parses the reply with character checking off and reads only answerCode; First throws
        /// InvalidOperationException when no ModifyCustomerResponse is present, a missing
        /// answerCode throws NullReferenceException and a non-numeric one FormatException.
        /// </summary>
        protected override ModifyCustomerRP HandleResonde(string responseString)
        {
            XDocument xdoc = null;
            using (var sr = new StringReader(responseString))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.CheckCharacters = false;
                using (var reader = XmlReader.Create(sr, settings))
                {
                    xdoc = XDocument.Load(reader);
                }
            }

            // The braces make an expanded XName, so ns + "answerCode" matches only an answerCode
            // element in the BACK_OFFICE_NS namespace, whereas the response element itself is
            // matched by local name in any namespace.
            var ns = "{" + Settings.BACK_OFFICE_NS + "}";

            var result = from x in xdoc.Descendants()
                         where x.Name.LocalName == "ModifyCustomerResponse"
                         select new ModifyCustomerRP
                         {
                             AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                         };

            return result.First();
        }
    }
}
