/*
 * Opens a back-office session of the given Kind and returns its session ID. TokenResource sends
 * this request first and, on answer code 0, passes SessionId to the back-office login.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using bravovan.BackOffice.Response;

namespace bravovan.BackOffice.Request
{
    public class SynchroRQ : BackOfficeRQ<SynchroRP>
    {
        public string Kind { get; set; }
        
        protected override string Body()
        {
            // Kind is the only field sent; a null Kind is escaped to null and leaves the kind
            // element empty.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.BACK_OFFICE_NS}'>
            <soapenv:Header/>
                <soapenv:Body>
                    <fid:SynchroRequest>   
                        <fid:kind>{System.Security.SecurityElement.Escape(Kind)}</fid:kind>                                
                    </fid:SynchroRequest> 
                </soapenv:Body>
            </soapenv:Envelope>";
        }

        protected override SynchroRP HandleResonde(string responseString)
        {
            XDocument doc;
            String ns;

            var setting = new System.Xml.XmlReaderSettings() { CheckCharacters = false };
            using (var stringReader = new System.IO.StringReader(responseString))
                using (var xmlReader = System.Xml.XmlReader.Create(stringReader, setting))
                    doc = XDocument.Load(xmlReader);




            // Both answerCode and sessionId are read from BACK_OFFICE_NS. sessionId must be
            // present even when the answer code signals failure, or reading its Value throws.
            ns = "{" + Settings.BACK_OFFICE_NS + "}";

            return doc.Descendants().Where(x => x.Name.LocalName == "SynchroResponse").Select(x => new SynchroRP()
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                SessionId = x.Element(ns + "sessionId").Value
            }).First();
        }
    }
}
