/*
 * Sends a contact message through the Alianzas SOAP Contacto operation and reads back its answer
 * code. Body fills a fixed envelope from the caller's properties and from the channel, program,
 * device and user ids in Settings. HandleResonde loads the reply XML and maps the first
 * ContactoResponse element to a ContactoRP.
 */
using WSClient.Alianzas.response;
using Newtonsoft.Json;
using System.Linq;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using bravovan;
using bravovan.Extensions;

namespace WSClient.Alianzas.request
{
    public class ContactoRQ : AlianzasRQ<ContactoRP>
    {

        /// <summary>
        /// All seven properties are escaped in Body; a null one becomes an empty element, since
        /// SecurityElement.Escape(null) gives null and string.Format writes null as nothing.
        /// </summary>
        public string Token { get; set; }
        public string Nombre { get; set; }
        public string Celular { get; set; }
        public string EmailRemitente { get; set; }
        public string EmailDestinatario { get; set; }
        public string Asunto { get; set; }
        public string CuerpoMsj { get; set; }

        protected override string Body()
        {

            // The Settings ids are written unescaped, and camposDinamicosContacto is always sent
            // as an empty array, so no dynamic fields can be passed.
            var body =
            string.Format(@"<soapenv:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fm='{0}' xmlns:SOAP-ENC='http://schemas.xmlsoap.org/soap/encoding/'>
               <soapenv:Header/>
               <soapenv:Body>
                  <fm:Contacto soapenv:encodingStyle='http://schemas.xmlsoap.org/soap/encoding/'>
                     <token xsi:type='xsd:string'>{1}</token>
                     <idCanal xsi:type='xsd:int'>{2}</idCanal>
                     <idPrograma xsi:type='xsd:int'>{3}</idPrograma>
                     <idDispositivo xsi:type='xsd:string'>{4}</idDispositivo>
                     <idUsuario xsi:type='xsd:long'>{5}</idUsuario>
                     <nombre xsi:type='xsd:string'>{6}</nombre>
                     <celular xsi:type='xsd:string'>{7}</celular>
                     <emailRemitente xsi:type='xsd:string'>{8}</emailRemitente>
                     <emailDestinatario xsi:type='xsd:string'>{9}</emailDestinatario>
                     <asunto xsi:type='xsd:string'>{10}</asunto>
                     <cuerpoMsj xsi:type='xsd:string'>{11}</cuerpoMsj>
                     <camposDinamicosContacto xsi:type='fm: CO_ArregloCamposDinamicosValorContacto' SOAP-ENC:arrayType='fm: CO_CamposDinamicoContacto[]'/>
                    </fm:Contacto>
               </soapenv:Body>
            </soapenv:Envelope>", Settings.ALIANZAS_NS, SecurityElement.Escape(Token),
            Settings.AlianzasidCanal, Settings.AlianzasidPrograma, Settings.IdDispositivo, Settings.AlianzasIdUsuario, SecurityElement.Escape(Nombre), SecurityElement.Escape(Celular),
            SecurityElement.Escape(EmailRemitente),SecurityElement.Escape(EmailDestinatario),SecurityElement.Escape(Asunto),SecurityElement.Escape(CuerpoMsj));

            return body;
        }

        protected override ContactoRP HandleResonde(string responseString)
        {
            XDocument xdoc = null;
            using (var sr = new StringReader(responseString))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // With character checking off, the reader loads a reply holding characters outside
                // the XML character range instead of throwing.
                settings.CheckCharacters = false;
                using (var reader = XmlReader.Create(sr, settings))
                {
                    xdoc = XDocument.Load(reader);
                }
            }

            // Matching on LocalName finds the response element whatever namespace the service puts
            // it in.
            var result = from x in xdoc.Descendants()
                         where x.Name.LocalName == "ContactoResponse"
                         select new ContactoRP
                         {
                             // answerCode is looked up with no namespace; a missing element throws
                             // NullReferenceException and a non-numeric one FormatException, while
                             // a missing textoError just leaves Message null.
                             AnswerCode = int.Parse(x.Element("answerCode").Value),
                             Message = x.Element("textoError")?.Value
                         };

            // First throws InvalidOperationException if the reply holds no ContactoResponse
            // element.
            return result.First();
        }
    }
}
