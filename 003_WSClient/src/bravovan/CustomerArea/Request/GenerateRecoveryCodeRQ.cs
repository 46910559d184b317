/*
 * Sends a GenerateRecoveryCodeRequest for the account named by email or mobile, sends the device
 * type as a number, and reads back the answer code. Body fills a string.Format template whose five
 * placeholders take the namespace, Session, the optional email and mobile elements, and the device
 * type. HandleResonde parses the reply into a GenerateRecoveryCodeRP.
 */
using bravovan.CustomerArea.Response;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using WSClient;
using WSClient.Model.Enum;

namespace bravovan.CustomerArea.Request
{
    public class GenerateRecoveryCodeRQ : CustomerAreaRQ<GenerateRecoveryCodeRP>
    {
        public String Email { get; set; }
        public String Mobile { get; set; }
        /// <summary>
        /// This is written into the request as its underlying integer value, not its name.
        /// </summary>
        public DeviceType DeviceType { get; set; }
        public GenerateRecoveryCodeRQ() : base()
        {
        }

        protected override string Body()
        {
            // Email and Mobile are left out when null or empty. Their values are format arguments,
            // not part of the template, so braces inside them are not read as placeholders. If
            // DeviceType is a member whose value is 2, {4} becomes 2.
            String json = string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                            <soapenv:Header/> 
                            <soapenv:Body>  
                                <fid:GenerateRecoveryCodeRequest>   
                                    <fid:session>{1}</fid:session>    
                                    {2}
                                    {3}
                                    <fid:deviceType>{4}</fid:deviceType>
                                </fid:GenerateRecoveryCodeRequest>       
                            </soapenv:Body>
                        </soapenv:Envelope>", Settings.CUSTOMER_AREA_NS, Session, (Email != null && Email != "" ? "<fid:email>" + Email + "</fid:email>" : ""), (Mobile != null && Mobile != "" ? "<fid:mobile>" + Mobile + "</fid:mobile>" : ""), (int)DeviceType);
            return json;
        }

        protected override GenerateRecoveryCodeRP HandleResonde(string responseString)
        {

            XDocument xmlDocument;

            // CheckCharacters is off so the reader tolerates characters outside the XML range in
            // the reply.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                CheckCharacters = false
            };


            using (StringReader txtReader = new StringReader(responseString))
            {

                using (XmlReader xmlReader = XmlReader.Create(txtReader, settings))
                {
                    xmlDocument = XDocument.Load(xmlReader);
                }

            }

            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            // Matching on local name ignores the response element's namespace. First throws
            // InvalidOperationException if the element is absent, and Int32.Parse throws on a
            // non-integer answerCode.
            GenerateRecoveryCodeRP result = ((from x in xmlDocument.Descendants()
                                         where x.Name.LocalName == "GenerateRecoveryCodeResponse"
                                         select new GenerateRecoveryCodeRP()
                                         {
                                             AnswerCode = Int32.Parse(x.Element(ns + "answerCode").Value),
                                         }).First());

            return result;
        }
    }
}
