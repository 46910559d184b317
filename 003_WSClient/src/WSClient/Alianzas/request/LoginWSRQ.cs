/*
 * Logs in to the Alianzas service through its SOAP LoginWS operation using only configured ids and
 * credentials, and returns the token together with the terms and privacy texts and their URLs.
 * Body builds the envelope from Settings alone; HandleResonde parses the reply into a LoginWSRP.
 */
using System.Linq;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using bravovan;
using WSClient.Alianzas.response;
using bravovan.Extensions;

namespace WSClient.Alianzas.request
{
    /// <summary>
    /// No caller input is needed: every instance sends the same envelope as long as Settings is
    /// unchanged.
    /// </summary>
    public class LoginWSRQ : AlianzasRQ<LoginWSRP>
    {

        /// <summary>
        /// Every value comes from Settings; the operator and password are escaped (they may hold
        /// XML markup characters), the ids are numbers.
        /// </summary>
        protected override string Body()
        {

            var body =
            string.Format(@"<soapenv:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fm='{0}'>
               <soapenv:Header/>
               <soapenv:Body>
                  <fm:LoginWS soapenv:encodingStyle='http://schemas.xmlsoap.org/soap/encoding/'>
                     <idCanal xsi:type='xsd:int'>{1}</idCanal>
                     <idPrograma xsi:type='xsd:int'>{2}</idPrograma>
                     <idDispositivo xsi:type='xsd:string'>{3}</idDispositivo>
                     <operadorWS xsi:type='xsd:string'>{4}</operadorWS>
                     <contrasenia xsi:type='xsd:string'>{5}</contrasenia>
                  </fm:LoginWS>
               </soapenv:Body>
            </soapenv:Envelope>", Settings.ALIANZAS_NS, 
                                       Settings.AlianzasidCanal,
                                       Settings.AlianzasidPrograma, 
                                       Settings.IdDispositivo,
                                       SecurityElement.Escape(Settings.AlianzasoperadorWS),
                                       SecurityElement.Escape(Settings.Alianzascontrasenia));

            return body;
        }

        /// <summary>
        /// Loads the reply with character checking off, so characters outside the XML range don't
        /// abort the load, then maps the first LoginWSResponse element, matched by local name, to
        /// the result.
        /// </summary>
        protected override LoginWSRP HandleResonde(string responseString)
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

            var result = from x in xdoc.Descendants()
                         where x.Name.LocalName == "LoginWSResponse"
                         select new LoginWSRP
                         {
                             // answerCode, token, terminosycondiciones, avisoPrivacidad,
                             // urlTerminos and urlPrivacidad are required child elements with no
                             // namespace: if any is missing, .Value on null throws
                             // NullReferenceException; only textoError may be absent, leaving
                             // Message null.
                             AnswerCode = int.Parse(x.Element("answerCode").Value),
                             Token = x.Element("token").Value,
                             TerminosyCondiciones = x.Element("terminosycondiciones").Value,
                             AvisoPrivacidad = x.Element("avisoPrivacidad").Value,
                             UrlTerminos = x.Element("urlTerminos").Value,
                             UrlPrivacidad = x.Element("urlPrivacidad").Value,
                             Message = x.Element("textoError")?.Value
                         };

            // First throws InvalidOperationException when no LoginWSResponse is present.
            return result.First();
        }
    }
}
