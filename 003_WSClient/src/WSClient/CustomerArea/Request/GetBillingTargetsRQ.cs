/*
 * Sends a billing-target query for one period with optional paging, and maps each returned
 * billingTargets entry to a BillingTarget holding a single BillingData summary. Body builds the
 * SOAP envelope from Session and these properties; HandleResonde parses the reply through
 * XDocument.
 */
using bravovan;
using bravovan.CustomerArea;
using WSClient.CustomerArea.Response;
using System.Xml.Linq;
using System.Xml;
using System.IO;
using System.Linq;
using bravovan.Model;
using Common;

namespace WSClient.CustomerArea.Request
{
    public class GetBillingTargetsRQ : CustomerAreaRQ<GetBillingTargetsRP>
    {
        public string PeriodNumber{get;set;}
        /// <summary>
        /// Written into the periodCicle element of the request.
        /// </summary>
        public string PeriodCircle {get;set;}
        /// <summary>
        /// Left null to send no paging element.
        /// </summary>
        public Pagination Pagination{get;set;}
        public GetBillingTargetsRQ()
        {
        }

        /// <summary>
        /// Unlike the by-product request, no date elements are sent; Pagination XML is appended
        /// only when it is set.
        /// </summary>
        protected override string Body()
        {
            return 
                "<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='"+Settings.CUSTOMER_AREA_NS+"'>" +
                           "<soapenv:Header/>"+
                           "<soapenv:Body>"+
                              "<fid:GetBillingTargetsRequest>"+
                                 "<fid:session>"+Session+"</fid:session>"+
                                 "<fid:periodNumber>"+PeriodNumber+"</fid:periodNumber>"+
                                 "<fid:periodCicle>"+PeriodCircle+"</fid:periodCicle>" +                                
                                 (Pagination != null ? Pagination.toXMLString():"")+
                              "</fid:GetBillingTargetsRequest>"+
                           "</soapenv:Body>"+
                        "</soapenv:Envelope>";
        }

        protected override GetBillingTargetsRP HandleResonde(string responseString)
        {
            XDocument xdoc;
            // "{uri}" prefix, so ns plus a local name gives the qualified XName of a child
            // element.
            var ns = "{"+ Settings.CUSTOMER_AREA_NS +"}";
            // Character checking is off so the reply still loads if it carries characters XML does
            // not allow.
            using(var stringReader =new StringReader(responseString))
            using(var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings
            {
                CheckCharacters = false
            }))
            {
                xdoc = XDocument.Load(xmlReader);
            }
            // Returns null instead of throwing when no GetBillingTargetsResponse element is found.
            // A missing answerCode passes null to int.Parse, which throws. Each billingTargets
            // must contain periodCicle, periodNumber and at least one billingData, of which only
            // the first is kept. kind and the three money fields are required, so a missing one
            // throws on .Value.
            return xdoc.Descendants().Where(x => x.Name.LocalName == "GetBillingTargetsResponse").Select(x => new GetBillingTargetsRP{
                AnswerCode = int.Parse(x.Element(ns+"answerCode")?.Value),    
                BillingTargets = x.Descendants(ns + "billingTargets").Select(x2 => new BillingTarget
                {
                    PeriodCicle = x2.Element(ns + "periodCicle").Value,
                    PeriodNumber = x2.Element(ns + "periodNumber").Value,
                    BillingData = x2.Descendants(ns + "billingData").Select(x3 => new BillingData
                    {
                        Kind = int.Parse(x3.Element(ns + "kind").Value),
                        BillingTarget = Utilities.ConvertDouble(x3.Element(ns + "billingTarget").Value),
                        AdvancePercentPeriod = Utilities.ConvertDouble(x3.Element(ns + "advancePercentPeriod").Value),
                        TotalMoneyInPeriod = Utilities.ConvertDouble(x3.Element(ns + "totalMoneyInPeriod").Value)
                    }).First()
                }).ToList()
            }).FirstOrDefault();
        }
    }
}
