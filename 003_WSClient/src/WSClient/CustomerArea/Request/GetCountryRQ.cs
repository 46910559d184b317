/*
 * Builds a SOAP request that asks the customer-area service for the country list, and reads the
 * reply into a GetCountryRP holding the answer code, the countries and any pagination data. Body
 * fills the envelope with the Session value from the base class and, when set, the Pagination
 * element. HandleResonde loads the reply text with character checking off and maps it through LINQ
 * to XML.
 */
using bravovan.CustomerArea;
using WSClient.CustomerArea.Response;
using bravovan;
using WSClient.Model;
using Common;
using System.Xml;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using bravovan.Model;

namespace WSClient.CustomerArea.Request
{
    public class GetCountryRQ : CustomerAreaRQ<GetCountryRP>
    {
        /// <summary>
        /// Optional paging data; when null, no pagination element is written into the request body.
        /// </summary>
        public Pagination Pagination { get; set; }

        public GetCountryRQ() : base()
        {
        }

        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetCountriesRequest>
                                 <fid:session>{Session}</fid:session>
                                 { (Pagination != null ? Pagination.toXMLString() : "")}
                              </fid:GetCountriesRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        /// <summary>
        /// Child elements are matched in the CUSTOMER_AREA_NS namespace, so a reply whose children
        /// carry another namespace fails here even though its outer element is found. Each
        /// countries element at any depth becomes one Country; with none, Countries is an empty
        /// list.
        /// </summary>
        protected override GetCountryRP HandleResonde(string responseString)
        {
            XDocument xdoc;
            XmlReaderSettings settings = new XmlReaderSettings();
            // With character checking off, the reader does not reject characters that are illegal
            // in XML, so a reply containing them still loads.
            settings.CheckCharacters = false;
            using (StringReader s = new StringReader(responseString))
            {
                using (XmlReader xmlReader = XmlReader.Create(s, settings))
                {
                    xdoc = XDocument.Load(xmlReader);
                }
            }
            // XName text form '{namespace}local', so ns + "id" names the id element in that
            // namespace rather than an unqualified one.
            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            // The reply is located by its local name only, so any namespace prefix works. The
            // outer First throws if the reply is absent, a missing pagination block leaves
            // Pagination null, and int.Parse throws if a required child element is missing.
            return xdoc.Descendants().Where(x => x.Name.LocalName == "GetCountriesResponse").Select(x => new GetCountryRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                Countries = x.Descendants(ns + "countries").Select(x1 => new Country
                {
                    Id = long.Parse(x1.Element(ns + "id").Value),
                    Name = (x1.Element(ns + "name").Value)
                }).ToList(),
                Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination").Select(x1 => new Pagination
                {
                    InitLimit = int.Parse(x1.Element(ns + "InitLimit").Value),
                    RowCount = int.Parse(x1.Element(ns + "rowCount").Value),
                    RecordsTotal = int.Parse(x1.Element(ns + "recordsTotal").Value),
                    ActualPage = int.Parse(x1.Element(ns + "actualPage").Value),
                    TotalPages = int.Parse(x1.Element(ns + "totalPages").Value),
                }).FirstOrDefault()

            }).First();

        }
    }
}
