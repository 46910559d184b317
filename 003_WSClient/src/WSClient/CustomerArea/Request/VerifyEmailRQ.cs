/*
 * Builds a SOAP VerifyEmailRequest with the session, a campaign ID and optional email, mobile and
 * device-type elements, then turns the reply's answer code into a VerifyEmailRP. Body is a single
 * string.Format, and HandleResonde loads the reply leniently and reads answerCode from the
 * VerifyEmailResponse element.
 */
using bravovan.CustomerArea;
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;

namespace WSClient.CustomerArea.Request
{
    public class VerifyEmailRQ : CustomerAreaRQ<VerifyEmailRP>
    {
        /// <summary>
        /// Always sent as campaignId, while email, mobile and deviceType appear only when non-null.
        /// </summary>
        public long CampaignID { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// Sent as the enum's integer value, so a member whose underlying value is 2 gives
        /// &lt;fid:deviceType&gt;2&lt;/fid:deviceType&gt;.
        /// </summary>
        public WSClient.Model.Enum.DeviceType? DeviceType { get; set; }

        public VerifyEmailRQ() : base()
        { }

        /// <summary>
        /// Escapes through ToString and SecurityElement.Escape, so "a&amp;b@x" becomes
        /// "a&amp;amp;b@x"; null stays null.
        /// </summary>
        private static string XmlText(object value)
        {
            return value == null ? null : SecurityElement.Escape(value.ToString());
        }

        protected override string Body()
        {
            // Each optional slot gets a whole escaped element or nothing. The Mobile branch yields
            // null rather than "", which string.Format also renders as nothing.
            var strXml = string.Format(
                              @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:VerifyEmailRequest>
                                 <fid:session>{1}</fid:session>
                                 <fid:campaignId>{2}</fid:campaignId>
                                 {3}                                
                                 {4}
                                 {5}
                              </fid:VerifyEmailRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>",
                              bravovan.Settings.CUSTOMER_AREA_NS,
                              this.Session,
                              this.CampaignID,
                              this.Email != null ? "<fid:email>" + XmlText(this.Email) + "</fid:email>" : "",
                              this.Mobile != null ? "<fid:mobile>" + XmlText(this.Mobile) + "</fid:mobile>" : null,
                              this.DeviceType != null ? string.Format("<fid:deviceType>{0}</fid:deviceType>", (int)this.DeviceType.Value) : ""
                            );

            return strXml;
        }

        protected override VerifyEmailRP HandleResonde(string responseString)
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

            string ns = "{" + bravovan.Settings.CUSTOMER_AREA_NS + "}";

            // Matching is by local name in any namespace, and First throws
            // InvalidOperationException when no VerifyEmailResponse exists.
            return (from x in xDoc.Descendants()
                    where x.Name.LocalName == "VerifyEmailResponse"
                    select new VerifyEmailRP
                    {
                        // A missing answerCode makes ?.Value null, and int.Parse then throws
                        // ArgumentNullException; "0" parses to 0.
                        AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),
                    }).First();
        }
    }
}
