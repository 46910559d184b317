/*
 * Builds the SOAP request for the OfertasCategoria operation and turns its XML reply into an
 * OfertasCategoriaRP. Body fills a fixed envelope from the alliance settings plus the caller's
 * Token and Preview, and leaves the device and category fields empty. HandleResonde loads the
 * reply text into an XDocument and maps the first OfertasCategoriaResponse element through nested
 * LINQ projections into offer, category, establishment and photo models.
 */
using System;
using System.Linq;

namespace WSClient.Alianzas.request
{
    public class OfertasCategoriaRQ : AlianzasRQ<response.OfertasCategoriaRP>
    {
        /// <summary>
        /// Escaped with SecurityElement.Escape before it goes into the envelope, so characters such
        /// as &amp; or &lt; in the token cannot break the XML.
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// Written unescaped as the integer preview field.
        /// </summary>
        public int Preview { get; set; }
        public OfertasCategoriaRQ()
        {

        }
        /// <summary>
        /// Placeholders map as {0} service namespace, {1} escaped token, {2} channel, {3} program,
        /// {4} user id, all from bravovan.Settings except the token, and {5} Preview; for example
        /// Preview = 1 yields a preview element containing 1.
        /// </summary>
        protected override string Body()
        {
            return String.Format(@"<soapenv:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fm='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fm:OfertasCategoria soapenv:encodingStyle='http://schemas.xmlsoap.org/soap/encoding/'>
                                 <token xsi:type='xsd:string'>{1}</token>
                                 <idCanal xsi:type='xsd:int'>{2}</idCanal>
                                 <idPrograma xsi:type='xsd:int'>{3}</idPrograma>
                                 <idDispositivo xsi:type='xsd:string'></idDispositivo>
                                 <idUsuario xsi:type='xsd:long'>{4}</idUsuario>
                                 <idCategoria xsi:type='xsd:int'></idCategoria>
                                 <preview xsi:type='xsd:int'>{5}</preview>
                              </fm:OfertasCategoria>
                           </soapenv:Body>
                        </soapenv:Envelope>", bravovan.Settings.ALIANZAS_NS,System.Security.SecurityElement.Escape(Token), bravovan.Settings.AlianzasidCanal, bravovan.Settings.AlianzasidPrograma,bravovan.Settings.AlianzasIdUsuario, Preview);
        }

        /// <summary>
        /// Returns one response object or throws: each First() raises InvalidOperationException
        /// when its element is absent, each Parse throws on non-numeric text, and a missing field
        /// element fails on .Value, so a reply lacking any expected level never yields partial
        /// data.
        /// </summary>
        protected override response.OfertasCategoriaRP HandleResonde(string responseString)
        {
            System.Xml.Linq.XDocument responseXML;
        using (var sr = new System.IO.StringReader(responseString))
        {
            // CheckCharacters = false lets the reader accept characters that XML does not allow,
            // so such characters in the reply do not abort the load.
            var xws = new System.Xml.XmlReaderSettings() { CheckCharacters = false };
            using (var xr = System.Xml.XmlReader.Create(sr,xws))
            {
                    responseXML = System.Xml.Linq.XDocument.Load(xr);
                }
            }
            // Containers are matched by LocalName, so their namespace is ignored, while the
            // Element("...") field lookups use plain names and find only children with no
            // namespace. CO_ListaOfertas is searched at any depth; deeper levels look only at
            // direct children. Category items, establishments and photo items become lists; Item,
            // categorias, establecimientos, fotos, FR and FC each take just their first match. So
            // with three offer items, Item is built from the first, and its list holds every
            // category item under its first categorias element.
            return responseXML.Descendants().Where(x => x.Name.LocalName == "OfertasCategoriaResponse").Select(x => new response.OfertasCategoriaRP()
            {
                AnswerCode = Int32.Parse(x.Element("answerCode").Value),
                CO_ListaOfertas = x.Descendants().Where(x1 => x1.Name.LocalName == "CO_ListaOfertas").Select(x1 => new Model.Alianzas.CO_ListaOfertasContainer()
                {
                    Item = x1.Elements().Where(e => e.Name.LocalName == "item").Select(x2 => new Model.Alianzas.CO_ListaOfertas()
                    {
                        Nombre = x2.Element("nombre").Value,
                        SegmentoId = long.Parse(x2.Element("segmento_id").Value),
                        Categorias =  x2.Elements().Where(e => e.Name.LocalName == "categorias").Select(x3 => new Model.Alianzas.CategoryOfferContainer()
                        {
                            Items = x3.Elements().Where(e => e.Name.LocalName == "item").Select(x4 => new Model.Alianzas.CategoryOffer()
                            {
                                Id = long.Parse(x4.Element("id").Value),
                                Nombre = x4.Element("nombre").Value,
                                Icono = x4.Element("icono").Value,
                                Orden = Int32.Parse(x4.Element("orden").Value),
                                Establecimiento = x4.Elements().Where(e => e.Name.LocalName == "establecimientos").Select(x5 => new Model.Alianzas.EstablecimientoContainer()
                                {
                                    Items = x5.Elements().Where(e => e.Name.LocalName == "item").Select(x6 => new Model.Alianzas.Establecimiento() { 
                                        Description = x6.Element("descripcion").Value,
                                        Name = x6.Element("nombre").Value,
                                        Id = long.Parse(x6.Element("establecimiento_id").Value),
                                        Fotos = x6.Elements().Where(e => e.Name.LocalName == "fotos").Select(x7 => new Model.Alianzas.Fotos() { 
                                            FR = x7.Elements().Where(e => e.Name.LocalName == "FR").Select(x8 => new Model.Alianzas.FotoContainer() 
                                            {
                                                Items = x8.Elements().Where(e => e.Name.LocalName == "item").Select(x9 => new Model.Alianzas.FotoDetalle() 
                                                { 
                                                    Orden = Int32.Parse(x9.Element("orden").Value),
                                                    URL = x9.Element("url").Value
                                                }).ToList()
                                            }).First(),
                                            FC = x7.Elements().Where(e => e.Name.LocalName == "FC").Select(x8 => new Model.Alianzas.FotoContainer()
                                            {
                                                Items = x8.Elements().Where(e => e.Name.LocalName == "item").Select(x9 => new Model.Alianzas.FotoDetalle()
                                                {
                                                    Orden = Int32.Parse(x9.Element("orden").Value),
                                                    URL = x9.Element("url").Value
                                                }).ToList()
                                            }).First()
                                        }).First()
                                    }).ToList()
                                }).First()
                            }).ToList()
                        }).First()
                    }).First() }).First()
            }).First();
        }
    }
}
