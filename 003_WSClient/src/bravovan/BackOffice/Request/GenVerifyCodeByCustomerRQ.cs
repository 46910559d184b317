/*
 * Asks the back office to generate a verification code for a customer, addressed to an email, a
 * mobile number or both. Body writes the email and mobile elements only when those properties are
 * non-null. DeviceType is sent as its numeric enum value. HandleResonde returns just the answer
 * code.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using bravovan.BackOffice.Response;
using WSClient.Model.Enum;

namespace bravovan.BackOffice.Request
{
    public class GenVerifyCodeByCustomerRQ : BackOfficeRQ<GenVerifyCodeByCustomerRP>
    {
        
           
            public Int64 CustomerID { get; set; }

            public string Email { get; set; }

            public string Mobile { get; set; }

            public DeviceType DeviceType { get; set; }

        


        protected override string Body()
        {
            // An empty string still produces an element; only null leaves it out. Because of the
            // cast, an enum member whose value is 2 is sent as <fid:deviceType>2</fid:deviceType>.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.BACK_OFFICE_NS}'>
                <soapenv:Header/>
                <soapenv:Body>
                    <fid:GenVerifyCodeByCustomerRequest>
                        <fid:sessionID>{System.Security.SecurityElement.Escape(SessionID)}</fid:sessionID>
                        <fid:customerID>{CustomerID}</fid:customerID>                        
                        {(Email != null? $"<fid:email>{System.Security.SecurityElement.Escape(Email)}</fid:email>" : "")}
                        {(Mobile != null ? $"<fid:mobile>{System.Security.SecurityElement.Escape(Mobile)}</fid:mobile>" : "")}
                        <fid:deviceType>{(int)DeviceType}</fid:deviceType>
                    </fid:GenVerifyCodeByCustomerRequest>        
                </soapenv:Body>
            </soapenv:Envelope>";
        }

        protected override GenVerifyCodeByCustomerRP HandleResonde(string responseString)
        {
              XDocument doc;
            String ns;

            // With CheckCharacters off, the reader accepts characters XML forbids rather than
            // throwing during loading.
            var setting = new System.Xml.XmlReaderSettings() { CheckCharacters = false };
            using (var stringReader = new System.IO.StringReader(responseString))
                using (var xmlReader = System.Xml.XmlReader.Create(stringReader, setting))
                    doc = XDocument.Load(xmlReader);

            ns = "{" + Settings.BACK_OFFICE_NS + "}";

            // answerCode must be in BACK_OFFICE_NS. First throws if no
            // GenVerifyCodeByCustomerResponse element is found, and int.Parse throws on a
            // non-numeric code.
            return doc.Descendants().Where(x => x.Name.LocalName == "GenVerifyCodeByCustomerResponse").Select(x => new GenVerifyCodeByCustomerRP()
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value)
            }).First();
        }
    }
}
