/*
 * Requests the catalogs available to the session's customer and maps each catalogs element in the
 * reply to a Catalog with its id, description and enable and validate flags. Body builds the
 * envelope, and HandleResonde parses the reply with XDocument.
 */
using System;
using bravovan;
using bravovan.CustomerArea;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.IO;

namespace WSClient.CustomerArea.Request
{
    public class GetCatalogsByCustomerRQ : CustomerAreaRQ<GetCatalogsByCustomerRP>
    {
        public GetCatalogsByCustomerRQ()
        { }

        protected override string Body()
        {
            // The request body carries only the session inside GetCatalogsByCustomerRequest.
            return "<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='"+Settings.CUSTOMER_AREA_NS+"'>"+
                           "<soapenv:Header/>"+
                           "<soapenv:Body>"+
                              "<fid:GetCatalogsByCustomerRequest>"+
                                 "<fid:session>"+Session+"</fid:session>"+
                              "</fid:GetCatalogsByCustomerRequest>"+
                           "</soapenv:Body>"+
                        "</soapenv:Envelope>";
        }

        protected override GetCatalogsByCustomerRP HandleResonde(string responseString)
        {
            XDocument xdoc;
            // "{uri}" prefix, so ns + "id" names the id element in the customer-area namespace.
            var ns = "{"+ Settings.CUSTOMER_AREA_NS +"}";
            // With CheckCharacters off, reply text that contains characters outside the XML range
            // still loads.
            using(var stringReader =new StringReader(responseString))
            using(var xmlReader = XmlReader.Create(stringReader,new XmlReaderSettings{
                    CheckCharacters=false
                }))
            {
                xdoc = XDocument.Load(xmlReader);
            }
            // Catalogs come only from direct children of the response element, because Elements is
            // used rather than Descendants, so deeper catalogs elements are skipped and none at
            // all gives an empty list. Each catalog needs id, description and a direct flags
            // child, or .Value or First throws. Enable and Validate are true only for the text
            // "true". The whole call throws when no GetCatalogsByCustomerResponse element is
            // present.
            return xdoc.Descendants().Where(x => x.Name.LocalName == "GetCatalogsByCustomerResponse").Select(x => new GetCatalogsByCustomerRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                Catalogs = x.Elements().Where(x1 => x1.Name.LocalName == "catalogs").Select(x1 => new Catalog
                {
                    Id = long.Parse(x1.Element(ns + "id").Value),
                    Description = x1.Element(ns + "description").Value,
                    Flags = x1.Elements().Where(x2 => x2.Name.LocalName == "flags").Select(x2 => new CatalogFlag
                    {
                        Enable = x2.Element(ns + "enable").Value == "true",
                        Validate = x2.Element(ns + "validate").Value == "true"
                    }).First()
                }).ToList()
            }).First();
        }
    }
}
