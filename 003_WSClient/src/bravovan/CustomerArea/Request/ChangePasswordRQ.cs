/*
 * Sends a new password for the current Session in a SOAP envelope and turns the reply into a
 * ChangePasswordRP carrying the integer answer code. Body assembles the XML string, and
 * HandleResonde loads the reply and extracts answerCode.
 */
using bravovan.CustomerArea.Response;
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using WSClient;
using WSClient.Model.Enum;

namespace bravovan.CustomerArea.Request
{
    public class ChangePasswordRQ : CustomerAreaRQ<ChangePasswordRP>
    {
        public String Password { get; set; }
        public ChangePasswordRQ() : base()
        {
        }

        protected override string Body()
        {
            String json = "<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.CUSTOMER_AREA_NS + "'>" +
                        @"<soapenv:Header/> 
                            <soapenv:Body>
                                <fid:ChangePasswordRequest>
                                    <fid:session>" + Session + @"</fid:session>
                                    <fid:password>" + SecurityElement.Escape(Password) + @"</fid:password>
                                </fid:ChangePasswordRequest>
                            </soapenv:Body>
                        </soapenv:Envelope>";
            return json;
        }

        protected override ChangePasswordRP HandleResonde(string responseString)
        {

            XDocument xmlDocument;

            // With CheckCharacters disabled, out-of-range characters in the reply do not make
            // loading fail.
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

            // This is Clark notation: prefixing a local name with {namespace} lets the string
            // convert to an XName in that namespace.
            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            // First throws if there is no ChangePasswordResponse element anywhere in the document.
            // Int32.Parse throws FormatException if answerCode is not an integer.
            ChangePasswordRP result = ((from x in xmlDocument.Descendants()
                                   where x.Name.LocalName == "ChangePasswordResponse"
                                   select new ChangePasswordRP()
                                   {
                                       AnswerCode = Int32.Parse(x.Element(ns + "answerCode").Value),
                                   }).First());

            return result;
        }
    }
}
