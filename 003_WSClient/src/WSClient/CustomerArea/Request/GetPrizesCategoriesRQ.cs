/*
 * Requests the prize category list for a session and maps the reply into a GetPrizesCategoriesRP.
 * Body sends only the session and optional paging. HandleResonde loads the reply with character
 * checking off and locates GetPrizesCategoriesResponse by local name. It then builds one
 * PrizeCategory per direct categoryList child.
 */
using bravovan;
using bravovan.CustomerArea;
using bravovan.Model;
using System;
using System.IO;
using System.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using System.Xml;
using System.Xml.Linq;

namespace WSClient.CustomerArea.Request
{
    public class GetPrizesCategoriesRQ : CustomerAreaRQ<GetPrizesCategoriesRP>
    {
        public Pagination Pagination { get; set; }
        /// <summary>
        /// Pagination is optional; when it is null nothing is written after sessionID, so the
        /// server receives just the session.
        /// </summary>
        protected override string Body()
        {
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.CUSTOMER_AREA_NS + @"'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:GetPrizesCategoriesRequest>
                             <fid:sessionID>" + Session + @"</fid:sessionID>
                             " + (Pagination != null ? Pagination.toXMLString() : "") + @" 
                          </fid:GetPrizesCategoriesRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
        }
        protected override GetPrizesCategoriesRP HandleResonde(string responseString)
        {
            XDocument xdoc;
            XmlReaderSettings xws = new XmlReaderSettings
            {
                CheckCharacters = false
            };
            using (TextReader tr = new StringReader(responseString))
                using (XmlReader xr = XmlReader.Create(tr, xws))
                xdoc = XDocument.Load(xr);


            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            // First throws when no response element exists. Id, description, idFather and order
            // are required, and each category needs a flags child or First throws. Inside flags, a
            // missing enabled or outstandingPrizeCategory element yields false through the ?.
            // comparison. With no categoryList children the list is empty, not null.
            return xdoc.Descendants().Where(x => x.Name.LocalName == "GetPrizesCategoriesResponse")
                .Select(x => new GetPrizesCategoriesRP()
                {
                    AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                    CategoryList = x.Elements().Where(x1 => x1.Name.LocalName == "categoryList").Select(x1 => new PrizeCategory()
                    {
                        Id = int.Parse(x1.Element(ns + "id").Value),
                        Description = x1.Element(ns + "description").Value,
                        IdFather = long.Parse( x1.Element(ns + "idFather").Value),
                        Order = int.Parse(x1.Element(ns + "order").Value),
                        ImageFile = x1.Element(ns + "imageFile")?.Value,
                        Flags = x1.Elements().Where(x2 => x2.Name.LocalName == "flags").Select(x2 => new PrizeCategoryFlag()
                        {
                             Enabled = x2.Element(ns + "enabled")?.Value == "true" ,
                             OutstandingPrizeCategory = x2.Element(ns + "outstandingPrizeCategory")?.Value == "true"

                        }).First(),
                        
                    }).ToList()

                }).First();

        
        }

    }
}
