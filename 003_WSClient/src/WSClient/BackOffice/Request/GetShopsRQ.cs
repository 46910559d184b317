/*
 * Fetches shops and nets from the back-office service, optionally filtered, and parses the reply
 * into a GetShopsRP. Body is built by string concatenation, and it writes each filter element only
 * when its nullable property has a value. HandleResonde loads the reply XML and locates the
 * GetShopsResponse element. It reads the answer code and turns each direct netsAndShops child into
 * a partly filled Shop.
 */
using System;
namespace WSClient.BackOffice.Request
{
    using bravovan.BackOffice;
    using bravovan;
    using bravovan.CustomerArea.Response;
    using System;
    using System.Linq;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using WSClient.Model;

    public class GetShopsRQ : BackOfficeRQ<GetShopsRP>
    {
        // Input Data
        public long? CategoryId { get; set; }
        /// <summary>
        /// Each nullable filter is written only when it has a value. When null, its element is
        /// absent from the request.
        /// </summary>
        public long? NetId { get; set; }
        public long? ShopGroupId { get; set; }
        /// <summary>
        /// Booleans go through XmlConvert.ToString, which writes lowercase true or false, the form
        /// XML Schema uses, unlike the True or False of bool.ToString.
        /// </summary>
        public bool? Enabled { get; set; }
        public bool? Visible { get; set; }
        /// <summary>
        /// Being private, it can be set only inside this class. When non-null, its toXMLString
        /// output is placed last in the request.
        /// </summary>
        private bravovan.Model.Pagination Pagination { get; set; }

        public GetShopsRQ() : base() { }

        protected override string Body()
        {
            // Example: CategoryId 3 with every other filter null yields
            // <fid:categoryId>3</fid:categoryId> followed by blank lines where the other elements
            // would be.
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.BACK_OFFICE_NS + "' xmlns:fid1='" + Settings.BACK_OFFICE_NS2 + @"'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetShopsRequest>
                                 <fid:sessionId>" + SessionID + @"</fid:sessionId>
                                 " + (CategoryId.HasValue ? String.Format("<fid:categoryId>{0}</fid:categoryId>", CategoryId.Value) : "") + @"
                                 " + (NetId.HasValue ? String.Format("<fid:netId>{0}</fid:netId>", NetId.Value) : "") + @"
                                 " + (ShopGroupId.HasValue ? String.Format("<fid:shopGroupId>{0}</fid:shopGroupId>", ShopGroupId.Value) : "") + @"
                                 " + (Enabled.HasValue ? String.Format("<fid:enabled>{0}</fid:enabled>", XmlConvert.ToString(Enabled.Value)) : "") + @"
                                 " + (Visible.HasValue ? String.Format("<fid:visible>{0}</fid:visible>", XmlConvert.ToString(Visible.Value)) : "") + @"
                                 " + (Pagination != null ? Pagination.toXMLString() : "") + @"
                              </fid:GetShopsRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        protected override GetShopsRP HandleResonde(string responseString)
        {
            XDocument doc;

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CheckCharacters = false;
            using (var sr = new StringReader(responseString))
            using (var reader = XmlReader.Create(sr, settings))
                doc = XDocument.Load(reader);

            string n = "{" + Settings.BACK_OFFICE_NS + "}";

            string n2 = "{" + Settings.BACK_OFFICE_NS2 + "}";

            var response = from x in doc.Descendants()
                           where x.Name.LocalName == "GetShopsResponse"
                           select new GetShopsRP
                           {
                               // Only netsAndShops elements that are direct children of the
                               // response become shops. answerCode and those elements are read in
                               // the first namespace.
                               AnswerCode = int.Parse(x.Element(n + "answerCode").Value),
                               Shops = (from x1 in x.Elements(n + "netsAndShops")
                                        select new Shop
                                        {
                                            // Description and address may be missing and then stay
                                            // null, but id, name and geoLevel1 to 3 are required.
                                            // Shop members not listed here are not read from this
                                            // reply and keep their defaults.
                                            Id = long.Parse(x1.Element(n2 + "id").Value),
                                            Name = x1.Element(n2 + "name").Value,
                                            Description = x1.Element(n2 + "description")?.Value,
                                            Address = x1.Element(n2 + "address")?.Value,
                                            GeoLevel1 = long.Parse(x1.Element(n2 + "geoLevel1").Value),
                                            GeoLevel2 = long.Parse(x1.Element(n2 + "geoLevel2").Value),
                                            GeoLevel3 = long.Parse(x1.Element(n2 + "geoLevel3").Value),
                                        }).ToList()
                           };
            // First picks the first GetShopsResponse in document order, and it throws
            // InvalidOperationException if the reply contains none.
            return response.First();
        }
    }
}
