/*
 * Registers a player id for a device with the customer-area service, together with a status
 * number, and returns the reply's answer code. Body builds the SOAP envelope from the three
 * properties and the session. HandleResonde reads the first SendPlayerIdResponse element.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;
using bravovan.CustomerArea.Response;
using System.Xml.Linq;
using WSClient;
using WSClient.Model.Enum;

namespace bravovan.CustomerArea.Request
{
    public class SendPlayerIdRQ : CustomerAreaRQ<SendPlayerIdRP>
    {
        public String PlayerId { get; set; }
        public DeviceType DeviceType { get; set; }
        public int Status { get; set; }

        public SendPlayerIdRQ()
        {

        }

        /// <summary>
        /// PlayerId is escaped, so a null value yields an empty playerId element. DeviceType goes
        /// out as its integer enum value under fid:device, and Status as a plain number.
        /// </summary>
        protected override string Body()
        {

            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                <soapenv:Header/> 
                    <soapenv:Body>
                    <fid:SendPlayerIdRequest>
                        <fid:session>{1}</fid:session>
                        <fid:playerId>{2}</fid:playerId>
                        <fid:device>{3}</fid:device>
                        <fid:status>{4}</fid:status>
                    </fid:SendPlayerIdRequest>       
                </soapenv:Body>
             </soapenv:Envelope>", Settings.CUSTOMER_AREA_NS,
                        Session,
                        System.Security.SecurityElement.Escape(PlayerId),
                        (int)DeviceType,
                        Status);
        }

        /// <summary>
        /// Relaxed character checking lets the load accept characters that XML forbids. A missing
        /// response element makes First throw, and a missing answerCode makes int.Parse throw
        /// ArgumentNullException.
        /// </summary>
        protected override SendPlayerIdRP HandleResonde(string responseString)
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
            return doc.Descendants().Where(x => x.Name.LocalName == "SendPlayerIdResponse")
               .Select(x => new SendPlayerIdRP
               {
                   AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value)
               }).First();
        }
    }
}
