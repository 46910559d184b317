/*
 * Asks the customer-area service to resend a recovery code to an email address, optionally with a
 * mobile number, along with the device type. It reads back only the answer code. Body formats the
 * SOAP request and HandleResonde parses the reply.
 */
using System;
using System.Xml;
using System.Linq;
using bravovan.CustomerArea.Response;
using System.IO;
using System.Xml.Linq;
using WSClient;
using WSClient.Model.Enum;

namespace bravovan.CustomerArea.Request
{
    public class ReSendRecoveryCodeToEmailRQ : CustomerAreaRQ<ReSendRecoveryCodeToEmailRP>
    {
        public string Email { get; set; }
        public string Mobile { get; set; }
        public DeviceType DeviceType { get; set; }

        public ReSendRecoveryCodeToEmailRQ()
        {

        }

        /// <summary>
        /// Email always produces its element, which is empty when Email is null because the escaped
        /// null prints as nothing. The mobile element appears only when Mobile is non-null.
        /// DeviceType is written as its underlying integer value.
        /// </summary>
        protected override string Body()
        {

            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                        <soapenv:Header/> 
                        <soapenv:Body>  
                            <fid:ReSendRecoveryCodeToEmailRequest>
                                <fid:session>{1}</fid:session>
                                <fid:email>{2}</fid:email>
                                {3}
                                <fid:deviceType>{4}</fid:deviceType>
                            </fid:ReSendRecoveryCodeToEmailRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>", Settings.CUSTOMER_AREA_NS,
                    Session,
                    System.Security.SecurityElement.Escape(Email),
                    Mobile != null ? "<fid:mobile>" + System.Security.SecurityElement.Escape(Mobile) + "</fid:mobile>" : "",
                    (int)DeviceType);
        }

        /// <summary>
        /// Loads the reply with character checks off and takes the first
        /// ReSendRecoveryCodeToEmailResponse at any depth. First throws if none exists, and
        /// int.Parse throws ArgumentNullException when answerCode is missing from the customer-area
        /// namespace.
        /// </summary>
        protected override ReSendRecoveryCodeToEmailRP HandleResonde(string responseString)
        {
            XDocument doc;
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CheckCharacters = false; // resolves replacement character

            using (var stringReader = new StringReader(responseString))
            {
                using (var xmlReader = XmlReader.Create(stringReader, settings))
                {
                    doc = XDocument.Load(xmlReader);
                }
            }

            String ns = "{" + Settings.CUSTOMER_AREA_NS + "}";
            return doc.Descendants()
              .Where(x => x.Name.LocalName == "ReSendRecoveryCodeToEmailResponse")
               .Select(x => new ReSendRecoveryCodeToEmailRP
               {
                   AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),
               }).First();
        }
    }
}
