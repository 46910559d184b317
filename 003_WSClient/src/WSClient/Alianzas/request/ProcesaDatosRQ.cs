/*
 * Builds the SOAP envelope for the ProcesaDatos operation by string concatenation: a formatted
 * header block with token, channel, program and operation type, then one array item per entry in
 * CamposFijos, an always-empty dynamic field array and the terms acceptance flag. Text values pass
 * through EscapeXml, while numeric values are written as they are.
 */
using System;
using System.Collections.Generic;
using WSClient.Alianzas.response;
using WSClient.Model.Alianzas;
using bravovan.Extensions;

namespace WSClient.Alianzas.request
{
    public class ProcesaDatosRQ : AlianzasRQ<ProcesaDatosRP>
    {
        public string Token { get; set; }
        public int IdTipoOperacion { get; set; }
        public bool AceptoTerminos { get; set; }
        /// <summary>
        /// Starts as an empty list, so a request sent without adding fields loops zero times rather
        /// than failing on null.
        /// </summary>
        public List<CamposFijo> CamposFijos { get; set; } = new List<CamposFijo>();
        public ProcesaDatosRQ()
        {
        }

        protected override string Body()
        {
            // Here idPrograma is typed xsd:string, and the device, UUID, user and operating-system
            // fields are sent empty; because String.Format writes a null argument as empty text, a
            // null Token produces an empty token element.
            string base_body = String.Format(@"<soapenv:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fm='{0}' xmlns:soapenc='http://schemas.xmlsoap.org/soap/encoding/'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fm:ProcesaDatos soapenv:encodingStyle='http://schemas.xmlsoap.org/soap/encoding/'>
                                 <token xsi:type='xsd:string'>{1}</token>
                                 <idCanal xsi:type='xsd:int'>{2}</idCanal>
                                 <idPrograma xsi:type='xsd:string'>{3}</idPrograma>
                                 <idDispositivo xsi:type='xsd:string'></idDispositivo>
                                 <UUID xsi:type='xsd:string'></UUID>
                                 <idUsuario xsi:type='xsd:long'></idUsuario>
                                 <idTipoOperacion xsi:type='xsd:int'>{4}</idTipoOperacion>
                                 <idSistemaOperativo xsi:type='xsd:int'></idSistemaOperativo>", bravovan.Settings.ALIANZAS_NS, EscapeXml(Token), bravovan.Settings.AlianzasidCanal,bravovan.Settings.AlianzasidPrograma,IdTipoOperacion);
            base_body +="<CO_ArregloCamposFijosValor xsi:type='fm:CO_ArregloCamposFijosValor' soapenc:arrayType='fm:CO_CampoFijoRegistro[]'>";
            // An empty CamposFijos list yields an empty array element. Each field's values are
            // written inside their own item element.
            foreach(CamposFijo campo in CamposFijos)
            {
                base_body += "<item xsi:type='fm:CO_CampoFijoRegistro'>";
                base_body += String.Format("<idcampo xsi:type='xsd:int'>{0}</idcampo>",campo.Id);
                base_body += "<titulo xsi:type='xsd:string'>"+EscapeXml(campo.Titulo)+"</titulo>";
                base_body += String.Format("<tipocampo xsi:type='xsd:int'>{0}</tipocampo>", campo.TipoCampo);
                // The nested idvalor and valorint values from ValorPosible are concatenated
                // without escaping, unlike the text fields around them.
                base_body += @"<valorposible xsi:type='xsd:long'>
                                <idvalor xsi:type='xsd:int'>" + campo.ValorPosible.IdValor + @"</idvalor>
                                <valorint xsi:type='xsd:int'>" +campo.ValorPosible.ValorInt+@"</valorint>
                              </valorposible>";
                base_body += "<almacenado xsi:type='xsd:string'>"+EscapeXml(campo.Almacenado)+ "</almacenado>";
                base_body += String.Format("<requerido xsi:type='xsd:int'>{0}</requerido>", campo.Requerido);
                base_body += String.Format("<visible xsi:type='xsd:int'>{0}</visible>", campo.Visible);
                base_body += String.Format("<orden xsi:type='xsd:int'>{0}</orden>",campo.Orden);
                base_body += "<mapeo xsi:type='xsd:string'>"+EscapeXml(campo.Mapeo)+"</mapeo>";
                base_body += "</item>";
            }
            base_body += "</CO_ArregloCamposFijosValor>";
            // xsd:boolean uses lowercase true and false, while bool.ToString gives True and False;
            // the flag goes through ToLowerString for this element.
            base_body += @"<CO_ArregloCamposDinamicosValor xsi:type='fm:CO_ArregloCamposDinamicosValor' soapenc:arrayType='fm:CO_CamposDinamicoRegistro[]'/>
                                 <aceptoTerminos xsi:type='xsd:boolean'>" + AceptoTerminos.ToLowerString() + @"</aceptoTerminos>
                              </fm:ProcesaDatos>
                           </soapenv:Body>
                        </soapenv:Envelope>";
            return base_body;
        }

        /// <summary>
        /// Takes object, so numbers or other values are escaped through their ToString. Null stays
        /// null, and concatenating null adds nothing, which leaves an empty element. For example, a
        /// Titulo of A&amp;B is written as A&amp;amp;B.
        /// </summary>
        private static string EscapeXml(object value)
        {
            return value == null ? null : System.Security.SecurityElement.Escape(value.ToString());
        }
    }
}
