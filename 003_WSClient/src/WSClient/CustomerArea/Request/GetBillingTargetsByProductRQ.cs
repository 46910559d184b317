/*
 * Builds the SOAP request that asks the customer-area service for billing targets grouped by
 * product for one period, and turns the reply into a GetBillingTargetsByProductRP. Body produces
 * the envelope from Session, the period fields and optional paging. HandleResonde loads the reply
 * into an XDocument and maps the response element's children onto the response objects. Both
 * overrides plug into CustomerAreaRQ, which decides when each one runs.
 */
using bravovan;
using bravovan.CustomerArea;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using Common;
using bravovan.Model;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Response type is fixed by the generic argument, so HandleResonde must return a
    /// GetBillingTargetsByProductRP.
    /// </summary>
    public class GetBillingTargetsByProductRQ : CustomerAreaRQ<GetBillingTargetsByProductRP>
    {
        public string PeriodNumber{ get; set; }
        /// <summary>
        /// Sent as the periodCicle element of the request.
        /// </summary>
        public string PeriodCicle{get; set; }  
        /// <summary>
        /// When null, no paging element is sent; otherwise the XML from its toXMLString is inserted
        /// into the request.
        /// </summary>
        public Pagination Pagination {get; set;}

        public GetBillingTargetsByProductRQ()
        {
        }

        protected override string Body()
        {
            // dateFrom and dateTo are always sent empty, and the optional Pagination XML is placed
            // last inside the request element, after them.
            return  "<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='"+Settings.CUSTOMER_AREA_NS+"'>"+
                       "<soapenv:Header/>"+
                       "<soapenv:Body>"+
                          "<fid:GetBillingTargetsByProductRequest>"+
                             "<fid:session>"+Session+"</fid:session>"+
                             "<fid:periodNumber>"+PeriodNumber+"</fid:periodNumber>"+
                             "<fid:periodCicle>"+PeriodCicle+"</fid:periodCicle>"+
                             "<fid:dateFrom></fid:dateFrom>"+
                             "<fid:dateTo></fid:dateTo>"+
                             (Pagination != null ? Pagination.toXMLString():"")+
                          "</fid:GetBillingTargetsByProductRequest>"+
                       "</soapenv:Body>"+
                    "</soapenv:Envelope>";
          }

        protected override GetBillingTargetsByProductRP HandleResonde(string responseString)
        {
            XDocument xdoc;
            // Prefix in the "{uri}" form that XName accepts, so ns + "answerCode" names the
            // answerCode element in the customer-area namespace.
            var ns = "{"+ Settings.CUSTOMER_AREA_NS +"}";
            // CheckCharacters is off so the reader does not reject characters outside the XML
            // character range in the reply.
            using(var stringReader =new StringReader(responseString))
            using(var xmlReader = XmlReader.Create(stringReader,new XmlReaderSettings{
                    CheckCharacters=false
                }))
            {
                xdoc = XDocument.Load(xmlReader);
            }
            // The response element is matched by local name in any namespace, but its children
            // must be in the customer-area namespace; First throws when no response element
            // exists, for instance when the body holds a SOAP fault. Only the first
            // billingTargetsByProduct is mapped, giving null if there is none. Missing period
            // fields give null, and a missing or non-numeric kind gives 0. answerCode and the five
            // pagination values are required: a missing element throws on .Value and non-numeric
            // text throws in int.Parse. The first pagination child is read as InitLimit, with a
            // capital I.
            return xdoc.Descendants().Where(x=>x.Name.LocalName == "GetBillingTargetsByProductResponse").Select(x => new GetBillingTargetsByProductRP{
                AnswerCode = int.Parse(x.Element(ns+"answerCode").Value),
                BillingTargetByProduct = x.Descendants(ns+"billingTargetsByProduct").Select(x1 =>new BillingTargetByProduct{
                    PeriodNumber = x1.Element(ns+"periodNumber")?.Value,
                    PeriodCicle = x1.Element(ns+"periodCicle")?.Value,
                    Kind = int.TryParse(x1.Element(ns+"kind")?.Value,out int kind) ? kind : 0,
                            BillingData = x1.Descendants(ns + "billingData").Select(x2 => new ProductBillingData
                            {
                                Sku = x2.Element(ns + "sku")?.Value,
                                ProductName = x2.Element(ns + "productName")?.Value,
                                BillingTarget = Common.Utilities.ConvertDouble(x2.Element(ns + "billingTarget")?.Value),
								Products = x2.Descendants(ns + "productGroup").Select(x3=>new ProductBillingDetail{
                                    Sku = x3.Element(ns + "sku")?.Value,
                                    ProductName = x3.Element(ns + "productName")?.Value
								}).ToList()
                            }).ToList()
                }).FirstOrDefault(),
                Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination").Select(x1 => new Pagination
                {
                    InitLimit = int.Parse(x1.Element(ns + "InitLimit").Value),
                    RowCount = int.Parse(x1.Element(ns + "rowCount").Value),
                    RecordsTotal = int.Parse(x1.Element(ns + "recordsTotal").Value),
                    ActualPage = int.Parse(x1.Element(ns + "actualPage").Value),
                    TotalPages = int.Parse(x1.Element(ns + "totalPages").Value)
                }).FirstOrDefault()
            }).First();
        }
    }
}
