/*
 * Builds a SOAP envelope that submits a verification code and a new password for an account
 * identified by email or mobile, then reads the numeric answer code from the reply. Body produces
 * the outgoing XML from the properties and the inherited Session. HandleResonde loads the returned
 * text and returns a ChangePasswordByRecoveryRP that holds only AnswerCode.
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
    public class ChangePasswordByRecoveryRQ : CustomerAreaRQ<ChangePasswordByRecoveryRP>
    {
        public String Email { get; set; }
        public String Mobile { get; set; }

        public String VerificationCode { get; set; }

        public String NewPassword { get; set; }
        public ChangePasswordByRecoveryRQ() : base()
        {
        }

        protected override string Body()
        {
            String json = "<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.CUSTOMER_AREA_NS + "'>" +
                        @"<soapenv:Header /> 
                        <soapenv:Body>  
                            <fid:ChangePasswordByRecoveryRequest>   
                                <fid:session>" + Session + @"</fid:session>    
                                " + (Email != null ? "<fid:email>" + Email + "</fid:email>" : "") +
                                @"" + (Mobile != null ? "<fid:mobile>" + Mobile + "</fid:mobile>" : "") +
                                @"<fid:verificationCode>" + VerificationCode + @"</fid:verificationCode>       
                                <fid:newPassword>" + SecurityElement.Escape(NewPassword) + @"</fid:newPassword>        
                            </fid:ChangePasswordByRecoveryRequest>         
                        </soapenv:Body>
                     </soapenv:Envelope>";
            return json;
        }

        protected override ChangePasswordByRecoveryRP HandleResonde(string responseString)
        {

            XDocument xmlDocument;

            // CheckCharacters is off so the reader does not throw on characters outside the XML
            // character range in the reply.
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

            // The response element is matched by local name alone, so its prefix or namespace does
            // not matter, but answerCode must be in the CUSTOMER_AREA_NS namespace. First throws
            // InvalidOperationException when there is no ChangePasswordByRecoveryResponse, and a
            // missing answerCode throws NullReferenceException.
            ChangePasswordByRecoveryRP result = ((from x in xmlDocument.Descendants()
                                             where x.Name.LocalName == "ChangePasswordByRecoveryResponse"
                                             select new ChangePasswordByRecoveryRP()
                                             {
                                                 AnswerCode = Int32.Parse(x.Element(ns + "answerCode").Value),
                                             }).First());

            return result;
        }
    }
}
