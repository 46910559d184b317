/*
 * Builds the SOAP request that registers a customer with a verification code and reads the
 * service's answer code into a RegistrationVCWithVerificationCodeRP. Body assembles the envelope
 * in three stages. One large string.Format covers the fixed and optional scalar fields. Loops then
 * append dynamic fields and interest areas inside the still-open personalInfo element, and a tail
 * adds the invitation data and closes everything. Optional values become whole elements only when
 * non-null, free text passes through XmlText for escaping, and HandleResonde loads the reply
 * leniently before picking out the answer code.
 */
using bravovan.CustomerArea;
using bravovan.Extensions;
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    public class RegistrationVCWithVerificationCodeRQ : CustomerAreaRQ<RegistrationVCWithVerificationCodeRP>
    {
        public RegistrationVCWithVerificationCodeRQ() : base()
        {

        }

        /// <summary>
        /// Always written as the verificationCode element after escaping; a null value yields an
        /// empty element rather than dropping it.
        /// </summary>
        public string VerificationCode { get; set; }

        /// <summary>
        /// Sent only when non-null, as an escaped password element right after verificationCode; a
        /// null value leaves that slot empty.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Body dereferences Customer, its PersonalInfo and PersonalInfo.Privacy without null
        /// checks, so all three must be set. DynamicFieldList and InterestArea must be non-null
        /// lists because they are enumerated directly. CampaignId and CategoryId are always
        /// written, and RegistrationShopId only when it has a value.
        /// </summary>
        public CustomerRegistrationVC Customer { get; set; }

        /// <summary>
        /// When set, this is written inside customer after personalInfo with default number
        /// formatting, so 42 gives &lt;fid:inviteCustomerId&gt;42&lt;/fid:inviteCustomerId&gt;;
        /// null omits the element.
        /// </summary>
        public long? InviteCustomerId { get; set; }

        /// <summary>
        /// When set, this is escaped and sent as invitor_code, the last child of customer; null
        /// omits it.
        /// </summary>
        public string InvitorCode { get; set; }

        /// <summary>
        /// Turns any value into escaped element text through ToString and SecurityElement.Escape,
        /// so O'Neil &amp; Co becomes O&amp;apos;Neil &amp;amp; Co. Null stays null, and
        /// string.Format and string concatenation both render that as nothing.
        /// </summary>
        private static string XmlText(object value)
        {
            return value == null ? null : SecurityElement.Escape(value.ToString());
        }

        /// <summary>
        /// Inside personalInfo, Name and Surname are always written, as empty elements when null,
        /// while every other field appears only when non-null. MailContactData is also dropped when
        /// it is blank after trimming, so "   " sends no mailContactData element. Numeric IDs, geo
        /// levels, privacy Flags and the expiry values go through string.Format unescaped, using
        /// the current culture. Birthdate goes through Common.Utilities.DateFormat, and the privacy
        /// booleans go through ToLowerString.
        /// </summary>
        protected override string Body()
        {
            // Placeholders 0 to 42 match the 43 arguments below by position, so adding or moving
            // an element means keeping index and argument in step. An index past the last argument
            // makes string.Format throw FormatException. The privacy element is always present,
            // even when all its children are empty. The string ends with personalInfo, customer,
            // the request, Body and Envelope still open; the rest of the method closes them.
            var xml = string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
               <soapenv:Header/>
               <soapenv:Body>
                  <fid:RegistrationVCWithVerificationCodeRequest>
                     <fid:session>{1}</fid:session>
                     <fid:verificationCode>{2}</fid:verificationCode>
                     {3}
                     <fid:customer>
                        <fid:campaignId>{4}</fid:campaignId>
                        <fid:categoryId>{5}</fid:categoryId>
                        {6}                        
                        <fid:personalInfo>
                                       {7}
                                       {8}
                                       <fid:name>{9}</fid:name>
                                       <fid:surname>{10}</fid:surname>
                                       {11}
                                       {12}
                                       {13}
                                       {14}
                                       <fid:privacy>
                                          {15}
                                          {16}
                                          {17}
                                          {18}
                                          {19}
                                          {20}
                                          {21}
                                          {22}
                                          {23}
                                          {24}
                                       </fid:privacy>
                                       {25}
                                       {26}
                                       {27}
                                       {28}
                                       {29}
                                       {30}
                                       {31}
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
                                       {42}", 
                                       bravovan.Settings.CUSTOMER_AREA_NS,
                                       this.Session,
                                       XmlText(this.VerificationCode),
                                       this.Password != null ? "<fid:password>" + XmlText(this.Password) + "</fid:password>" : "",
                                       this.Customer.CampaignId,
                                       this.Customer.CategoryId,
                                       this.Customer.RegistrationShopId != null ? String.Format("<fid:registrationShopId>{0}</fid:registrationShopId>", this.Customer.RegistrationShopId.Value) : "",
                                       this.Customer.PersonalInfo.ForeignId != null ? String.Format("<fid:foreignId>{0}</fid:foreignId>", Customer.PersonalInfo.ForeignId.Value) : "",
                                       this.Customer.PersonalInfo.IdentityCard != null ? "<fid:identityCard>" + XmlText(this.Customer.PersonalInfo.IdentityCard) + "</fid:identityCard>" : "",
                                       XmlText(this.Customer.PersonalInfo.Name),
                                       XmlText(this.Customer.PersonalInfo.Surname),
                                       this.Customer.PersonalInfo.Gender != null ? "<fid:gender>" + XmlText(this.Customer.PersonalInfo.Gender) + "</fid:gender>" : "",
                                       this.Customer.PersonalInfo.Birthdate != null ? "<fid:birthdate>" + global::Common.Utilities.DateFormat(this.Customer.PersonalInfo.Birthdate.Value) + "</fid:birthdate>" : "",
                                       this.Customer.PersonalInfo.Notes != null ? "<fid:notes>" + XmlText(this.Customer.PersonalInfo.Notes) + "</fid:notes>" : "",
                                       this.Customer.PersonalInfo.UserName != null ? "<fid:userName>" + XmlText(this.Customer.PersonalInfo.UserName) + "</fid:userName>" : "",
                                       this.Customer.PersonalInfo.Privacy.Flags != null ? String.Format("<fid:flags>{0}</fid:flags>", this.Customer.PersonalInfo.Privacy.Flags.Value) : "",
                                       this.Customer.PersonalInfo.Privacy.UsedForPromotions != null ? "<fid:usedForPromotions>" + this.Customer.PersonalInfo.Privacy.UsedForPromotions.Value.ToLowerString() + "</fid:usedForPromotions>" : "",
                                       this.Customer.PersonalInfo.Privacy.UsedForStatistics != null ? "<fid:usedForStatistics>" + this.Customer.PersonalInfo.Privacy.UsedForStatistics.Value.ToLowerString() + "</fid:usedForStatistics>" : "",
                                       this.Customer.PersonalInfo.Privacy.UsedByOthers != null ? "<fid:usedByOthers>" + this.Customer.PersonalInfo.Privacy.UsedByOthers.Value.ToLowerString() + "</fid:usedByOthers>" : "",
                                       this.Customer.PersonalInfo.Privacy.CanGetCurrentLocation != null ? "<fid:canGetCurrentLocation>" + this.Customer.PersonalInfo.Privacy.CanGetCurrentLocation.Value.ToLowerString() + "</fid:canGetCurrentLocation>" : "",
                                       this.Customer.PersonalInfo.Privacy.CanComunicaVerification != null ? "<fid:canComunicaVerification>" + this.Customer.PersonalInfo.Privacy.CanComunicaVerification.Value.ToLowerString() + "</fid:canComunicaVerification>" : "",
                                       this.Customer.PersonalInfo.Privacy.ExpDateUsedProm != null ? String.Format("<fid:expDateUsedProm>{0}</fid:expDateUsedProm>", this.Customer.PersonalInfo.Privacy.ExpDateUsedProm.Value) : "",
                                       this.Customer.PersonalInfo.Privacy.ExpDateUsedStatis != null ? String.Format("<fid:expDateUsedStatis>{0}</fid:expDateUsedStatis>", this.Customer.PersonalInfo.Privacy.ExpDateUsedStatis.Value) : "",
                                       this.Customer.PersonalInfo.Privacy.ExpDateUsedOthers != null ? String.Format("<fid:expDateUsedOthers>{0}</fid:expDateUsedOthers>", this.Customer.PersonalInfo.Privacy.ExpDateUsedOthers.Value) : "",
                                       this.Customer.PersonalInfo.Privacy.ExpDateUsedGen != null ? String.Format("<fid:expDateUsedGen>{0}</fid:expDateUsedGen>", this.Customer.PersonalInfo.Privacy.ExpDateUsedGen.Value) : "",
                                       this.Customer.PersonalInfo.MailContactData != null && this.Customer.PersonalInfo.MailContactData.Trim() != "" ? "<fid:mailContactData>" + XmlText(this.Customer.PersonalInfo.MailContactData) + "</fid:mailContactData>" : "",
                                       this.Customer.PersonalInfo.MobileContactData != null ? "<fid:mobileContactData>" + XmlText(this.Customer.PersonalInfo.MobileContactData) + "</fid:mobileContactData>" : "",
                                       this.Customer.PersonalInfo.TelephoneContactData != null ? "<fid:telephoneContactData>" + XmlText(this.Customer.PersonalInfo.TelephoneContactData) + "</fid:telephoneContactData>" : "",
                                       this.Customer.PersonalInfo.FaxContactData != null ? "<fid:faxContactData>" + XmlText(this.Customer.PersonalInfo.FaxContactData) + "</fid:faxContactData>" : "",
                                       this.Customer.PersonalInfo.Address != null ? "<fid:address>" + XmlText(this.Customer.PersonalInfo.Address) + "</fid:address>" : "",
                                       this.Customer.PersonalInfo.AddressNumber != null ? "<fid:addressNumber>" + XmlText(this.Customer.PersonalInfo.AddressNumber) + "</fid:addressNumber>" : "",
                                       this.Customer.PersonalInfo.AddressPrefix != null ? "<fid:addressPrefix>" + XmlText(this.Customer.PersonalInfo.AddressPrefix) + "</fid:addressPrefix>" : "",
                                       this.Customer.PersonalInfo.Zip != null ? "<fid:zip>" + XmlText(this.Customer.PersonalInfo.Zip) + "</fid:zip>" : "",
                                       this.Customer.PersonalInfo.Country != null ? String.Format("<fid:country>{0}</fid:country>", XmlText(this.Customer.PersonalInfo.Country)) : "",
                                       this.Customer.PersonalInfo.GeoLevel1 != null ? String.Format("<fid:geoLevel1>{0}</fid:geoLevel1>", this.Customer.PersonalInfo.GeoLevel1.Value) : "",
                                       this.Customer.PersonalInfo.GeoLevel2 != null ? String.Format("<fid:geoLevel2>{0}</fid:geoLevel2>", this.Customer.PersonalInfo.GeoLevel2.Value) : "",
                                       this.Customer.PersonalInfo.GeoLevel3 != null ? String.Format("<fid:geoLevel3>{0}</fid:geoLevel3>", this.Customer.PersonalInfo.GeoLevel3.Value) : "",
                                       this.Customer.PersonalInfo.GeoLevel4 != null ? String.Format("<fid:geoLevel4>{0}</fid:geoLevel4>", this.Customer.PersonalInfo.GeoLevel4.Value) : "",
                                       this.Customer.PersonalInfo.GeoLevel5 != null ? String.Format("<fid:geoLevel5>{0}</fid:geoLevel5>", this.Customer.PersonalInfo.GeoLevel5.Value) : "",
                                       this.Customer.PersonalInfo.FacebookId != null ? "<fid:facebookId>" + XmlText(this.Customer.PersonalInfo.FacebookId) + "</fid:facebookId>" : "",
                                       this.Customer.PersonalInfo.TwitterId != null ? "<fid:twitterId>" + XmlText(this.Customer.PersonalInfo.TwitterId) + "</fid:twitterId>" : "",
                                       this.Customer.PersonalInfo.InstagramId != null ? "<fid:instagramId>" + XmlText(this.Customer.PersonalInfo.InstagramId) + "</fid:instagramId>" : "",
                                       this.Customer.PersonalInfo.YoutubeId != null ? "<fid:youtubeId>" + XmlText(this.Customer.PersonalInfo.YoutubeId) + "</fid:youtubeId>" : ""
                                       );

            // Each dynamic field becomes one customerDynamicFields element after the last scalar
            // field, still inside personalInfo; an empty list adds nothing.
            foreach (PersonalInfoDynamicField p in Customer.PersonalInfo.DynamicFieldList)
            {
                // Id is written unescaped with default formatting. Value is escaped, and a null
                // Value gives an empty value element.
                xml += String.Format(@"<fid:customerDynamicFields>
                                                            <fid:id>{0}</fid:id>
                                                            <fid:value>{1}</fid:value>
                                                        </fid:customerDynamicFields>", p.Id, p.Value != null ? XmlText(p.Value) : "");
            }
            // Interest areas follow the dynamic fields, one interestAreas element per entry in
            // list order.
            foreach (PersonalInfoInterestArea p in Customer.PersonalInfo.InterestArea)
            {
                // Active goes through ToLowerString, as the privacy flags do.
                xml += String.Format(@"<fid:interestAreas>
                                                            <fid:id>{0}</fid:id>
                                                            <fid:active>{1}</fid:active>
                                                       </fid:interestAreas>", p.Id, p.Active.ToLowerString());
            }
            // Closes personalInfo before adding the optional invitation elements, so they become
            // children of customer. It then closes the request, Body and Envelope left open by the
            // format string.
            xml += @"</fid:personalInfo>
                                        " + (InviteCustomerId != null ? String.Format("<fid:inviteCustomerId>{0}</fid:inviteCustomerId>", InviteCustomerId) : "") + @"
                                        " + (InvitorCode != null ? "<fid:invitor_code>" + XmlText(InvitorCode) + "</fid:invitor_code>" : "") + @"
                                     </fid:customer>
                                  </fid:RegistrationVCWithVerificationCodeRequest>
                               </soapenv:Body>
                            </soapenv:Envelope>";
            return xml;
        }

        /// <summary>
        /// Returns an RP whose AnswerCode comes from the first
        /// RegistrationVCWithVerificationCodeResponse element found anywhere in the reply.
        /// </summary>
        protected override RegistrationVCWithVerificationCodeRP HandleResonde(string responseString)
        {

            XDocument xDoc;

            // With CheckCharacters off, the reader does not reject characters outside the XML
            // character range, so such replies still load.
            var xmlReaderSettings = new System.Xml.XmlReaderSettings()
            {
                CheckCharacters = false
            };

            using (var stringReader = new System.IO.StringReader(responseString))
            {
                using (var xmlReader = System.Xml.XmlReader.Create(stringReader, xmlReaderSettings))
                {
                    xDoc = XDocument.Load(xmlReader);
                }
            }

            // Wrapping the namespace in braces gives the "{namespace}localName" text form that an
            // XName accepts when passed to Element.
            string ns = "{" + bravovan.Settings.CUSTOMER_AREA_NS + "}";

            // Matching is by local name only, so a response element in any namespace qualifies.
            // First throws InvalidOperationException when there is none.
            return (from x in xDoc.Descendants()
                    where x.Name.LocalName == "RegistrationVCWithVerificationCodeResponse"
                    select new RegistrationVCWithVerificationCodeRP
                    {
                        // If answerCode is missing from the customer-area namespace, ?.Value
                        // yields null and int.Parse throws ArgumentNullException. Text such as "0"
                        // parses to 0.
                        AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),
                    }).First();
        }
    }
}
