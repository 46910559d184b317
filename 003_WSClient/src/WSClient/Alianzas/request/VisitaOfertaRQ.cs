/*
 * Builds the SOAP envelope for the VisitaOferta operation, sending the configured channel and
 * program together with the caller's IdUsuario and IdOferta. Only Body is overridden in this
 * class.
 */
using System;

namespace WSClient.Alianzas.request
{
    public class VisitaOfertaRQ : AlianzasRQ<response.VisitaOfertaRP>
    {
        /// <summary>
        /// COLOCAR CUALQUIER COSA
        /// </summary>
        public string Token { get; set; }
        public long IdUsuario { get; set; }
        public int IdOferta { get; set; }
        public VisitaOfertaRQ()
        {

        }
        /// <summary>
        /// Placeholders map as {0} namespace, {1} channel, {2} program, {3} IdUsuario and {4}
        /// IdOferta, so IdUsuario = 42 gives an idUsuario element containing 42.
        /// </summary>
        protected override string Body()
        {
            return String.Format(@"<soapenv:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fm='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fm:VisitaOferta soapenv:encodingStyle='http://schemas.xmlsoap.org/soap/encoding/'>
                                 <token xsi:type='xsd:string'>?</token>
                                 <idCanal xsi:type='xsd:int'>{1}</idCanal>
                                 <idPrograma xsi:type='xsd:int'>{2}</idPrograma>
                                 <idDispositivo xsi:type='xsd:string'></idDispositivo>
                                 <idUsuario xsi:type='xsd:long'>{3}</idUsuario>
                                 <idOferta xsi:type='xsd:int'>{4}</idOferta>
                              </fm:VisitaOferta>
                           </soapenv:Body>
                        </soapenv:Envelope>", bravovan.Settings.ALIANZAS_NS,bravovan.Settings.AlianzasidCanal, bravovan.Settings.AlianzasidPrograma,IdUsuario,IdOferta);
        }
    }
}
