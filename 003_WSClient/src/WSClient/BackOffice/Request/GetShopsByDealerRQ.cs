/*
 * Asks the back-office service for the shops of one dealer and parses the reply into a
 * GetShopsByDealerRP. Body writes a dealer block in the second namespace from the input
 * properties. Empty optional ids and a null Pagination leave their elements out. HandleResonde
 * loads the reply, finds the GetShopsByDealerResponse element, and builds its answer code, a Shop
 * for every shops entry, and an optional Pagination.
 */
using System;
namespace WSClient.BackOffice.Request
{
    using bravovan.BackOffice;
    using bravovan;
    using System;
    using System.Linq;
    using System.IO;
    using System.Security;
    using System.Xml;
    using System.Xml.Linq;
    using WSClient.BackOffice.Response;
    using WSClient.Model;

    public class GetShopsByDealerRQ : BackOfficeRQ<GetShopsByDealerRP>
    {
        
        // Input Data
        public long CustomerId { get; set; }
        /// <summary>
        /// ForeignId and DealerId are optional. When null, their elements are left out of the
        /// dealer block entirely rather than written empty.
        /// </summary>
        public long? ForeignId { get; set; }
        public long? DealerId { get; set; }
        public long CampaignId { get; set; }
        /// <summary>
        /// Card is XML-escaped before it goes into the body, so A&amp;B is sent as A&amp;amp;B. A
        /// null Card escapes to null, which String.Format writes as nothing, leaving an empty card
        /// element.
        /// </summary>
        public string Card { get; set; }
        /// <summary>
        /// When set, its toXMLString text goes after the dealer block. When null, nothing is
        /// written there.
        /// </summary>
        public bravovan.Model.Pagination Pagination { get; set; }

        public GetShopsByDealerRQ() : base() { }

        protected override string Body()
        {
            // Example: with ForeignId 42 and DealerId null, {4} becomes
            // <fid1:foreignId>42</fid1:foreignId> and {5} becomes an empty string, which leaves
            // only a blank line in the envelope.
            return String.Format(
@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}' xmlns:fid1='{1}'>
                               <soapenv:Header/>
                               <soapenv:Body>
                                  <fid:GetShopsByDealerRequest>
                                     <fid:sessionID>{2}</fid:sessionID>
                                     <fid:dealer>
                                        <fid1:customerId>{3}</fid1:customerId>
                                        {4}
                                        {5}
                                        <fid1:campaignId>{6}</fid1:campaignId>
                                        <fid1:card>{7}</fid1:card>
                                     </fid:dealer>
                                     {8}
                                  </fid:GetShopsByDealerRequest>
                               </soapenv:Body>
                            </soapenv:Envelope>",
                Settings.BACK_OFFICE_NS,
                Settings.BACK_OFFICE_NS2,
                SessionID,
                CustomerId,
                ForeignId.HasValue? String.Format("<fid1:foreignId>{0}</fid1:foreignId>", ForeignId.Value) : "",
                DealerId.HasValue ? String.Format("<fid1:dealerId>{0}</fid1:dealerId>", DealerId.Value) : "",
                CampaignId,
                SecurityElement.Escape(Card),
                Pagination != null ? Pagination.toXMLString() : ""
            );
        }

        protected override GetShopsByDealerRP HandleResonde(string responseString)
        {
            XDocument doc;

            XmlReaderSettings settings = new XmlReaderSettings();
            // Character checking is off, so characters outside the XML character range in the
            // reply do not stop loading with an exception.
            settings.CheckCharacters = false;
            using (var sr = new StringReader(responseString))
            using (var reader = XmlReader.Create(sr, settings))
                doc = XDocument.Load(reader);

            string n = "{" + Settings.BACK_OFFICE_NS + "}";

            string n2 = "{" + Settings.BACK_OFFICE_NS2 + "}";

            // Shops are taken from shops elements at any depth under the response element, not
            // only from its direct children, and they keep document order.
            var response = from x in doc.Descendants()
                           where x.Name.LocalName == "GetShopsByDealerResponse"
                           select new GetShopsByDealerRP
                           {
                               AnswerCode = int.Parse(x.Element(n + "answerCode").Value),
                               Shops = (from x1 in x.Descendants(n + "shops")
                                        select new Shop
                                        {
                                            // Every shop field read with .Value must be present,
                                            // or .Value throws NullReferenceException. A numeric
                                            // field holding non-numeric text makes long.Parse or
                                            // int.Parse throw FormatException, and that aborts the
                                            // whole response.
                                            Id = long.Parse(x1.Element(n2 + "id").Value),
                                            ForeignId = long.Parse(x1.Element(n2 + "foreignId").Value),
                                            Name = x1.Element(n2 + "name").Value,
                                            Description = x1.Element(n2 + "description").Value,
                                            CompanyName = x1.Element(n2 + "companyName").Value,
                                            Country = long.Parse(x1.Element(n2 + "country").Value),
                                            GeoLevel1 = long.Parse(x1.Element(n2 + "geoLevel1").Value),
                                            GeoLevel2 = long.Parse(x1.Element(n2 + "geoLevel2").Value),
                                            GeoLevel3 = long.Parse(x1.Element(n2 + "geoLevel3").Value),
                                            GeoLevel4 = long.Parse(x1.Element(n2 + "geoLevel4").Value),
                                            GeoLevel5 = long.Parse(x1.Element(n2 + "geoLevel5").Value),
                                            Address = x1.Element(n2 + "address").Value,
                                            GeoLat = Common.Utilities.ConvertDouble(x1.Element(n2 + "geoLat").Value),
                                            GeoLong = Common.Utilities.ConvertDouble(x1.Element(n2 + "geoLong").Value),
                                            ContactName = x1.Element(n2 + "contactName").Value,
                                            LocalCurrency = int.Parse(x1.Element(n2 + "localCurrency").Value),
                                            AddressNumber = x1.Element(n2 + "addressNumber").Value,
                                            Zip = x1.Element(n2 + "zip").Value,
                                            TaxNumber = x1.Element(n2 + "taxNumber").Value,
                                            Telephone = x1.Element(n2 + "telephone").Value,
                                            ContactTelephone = x1.Element(n2 + "contactTelephone").Value,
                                            ShopType = x1.Element(n2 + "shopType").Value,
                                            shopCategory1 = int.Parse(x1.Element(n2 + "shopCategory1").Value),
                                            shopCategory2 = int.Parse(x1.Element(n2 + "shopCategory2").Value)
                                        }).ToList(),
                               Pagination = (from x1 in x.Descendants()
                                             where x1.Name.LocalName == "pagination"
                                             select new bravovan.Model.Pagination
                                             {
                                                 // A reply with no pagination element leaves
                                                 // Pagination null.
                                                 InitLimit = int.Parse(x1.Element(n2 + "initLimit").Value),
                                                 RowCount = int.Parse(x1.Element(n2 + "rowCount").Value),
                                                 RecordsTotal = int.Parse(x1.Element(n2 + "recordsTotal").Value),
                                                 ActualPage = int.Parse(x1.Element(n2 + "actualPage").Value),
                                                 TotalPages = int.Parse(x1.Element(n2 + "totalPages").Value),
                                             }).FirstOrDefault()
                           };
            // Pagination comes from the first element with local name pagination at any depth and
            // in any namespace. First throws InvalidOperationException if the reply has no
            // GetShopsByDealerResponse element.
            return response.First();
        }
    }
}
