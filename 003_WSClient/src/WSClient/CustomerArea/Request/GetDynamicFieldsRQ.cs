/*
 * Builds a SOAP request for the dynamic field definitions of the session, optionally paged, and
 * reads the reply into a GetDynamicFieldsRP. Body writes the session and, when Pagination is set,
 * its XML form. HandleResonde loads the reply with character checking off and maps each
 * dynamicFields element into a DynamicField with nested Flags, Options and Type, together with the
 * answer code and any pagination block.
 */
using bravovan.CustomerArea;
using WSClient.CustomerArea.Response;
using bravovan;
using System;
using WSClient.Model;
using Common;
using System.Xml;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using bravovan.Model;

namespace WSClient.CustomerArea.Request
{
    public class GetDynamicFieldsRQ : CustomerAreaRQ<GetDynamicFieldsRP>
    {
        /// <summary>
        /// Left null, no pagination element is written into the request.
        /// </summary>
        public Pagination Pagination { get; set; }
        public GetDynamicFieldsRQ() : base()
        {
        }

        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/>
                            <soapenv:Body>          
                                <fid:GetDynamicFieldsRequest>   
                                    <fid:session>{Session}</fid:session>
                                    { (Pagination != null ? Pagination.toXMLString() : "")}
                                </fid:GetDynamicFieldsRequest>                  
                     </soapenv:Body>
                   </soapenv:Envelope>";
        }

        /// <summary>
        /// Unlike the nested Flags and Type, Pagination uses FirstOrDefault, so a reply without a
        /// pagination block yields a null Pagination instead of throwing; the outer First still
        /// throws when no GetDynamicFieldsResponse element exists.
        /// </summary>
        protected override GetDynamicFieldsRP HandleResonde(string responseString)
        {
            XDocument xdoc;
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CheckCharacters = false;
            using (StringReader s = new StringReader(responseString))
            {
                using (XmlReader xmlReader = XmlReader.Create(s, settings))
                {
                    xdoc = XDocument.Load(xmlReader);
                }
            }
            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            // Flags and Type take the first element with that local name anywhere below the field,
            // in document order, and throw if none exists. The flags element holds a child also
            // named flags: the outer one comes first, so FlagsID is read from the inner one. A
            // boolean is true only for the exact text "true"; "True" or "1" give false. order and
            // dataType parse as short, so a value above 32767 throws OverflowException. Options
            // becomes an empty list when the field has none.
            return xdoc.Descendants().Where(x => x.Name.LocalName == "GetDynamicFieldsResponse").Select(x => new GetDynamicFieldsRP{
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                DynamicFields = x.Descendants(ns + "dynamicFields").Select(x1 => new DynamicField{
                    Id = long.Parse(x1.Element(ns + "id").Value),
                    CampaignId = long.Parse(x1.Element(ns + "campaignID").Value),
                    Name = x1.Element(ns + "name").Value,
                    Flags = x1.Descendants().Where(x2 => x2.Name.LocalName == "flags").Select(x2 => new Flags{
                        FlagsID = int.Parse(x2.Element(ns + "flags").Value),
                        IsEnabled = x2.Element(ns + "isEnabled").Value == "true" ? true : false,
                        IsMandatory = x2.Element(ns + "isMandatory").Value == "true" ? true : false,
                        IsVisible = x2.Element(ns + "isVisible").Value == "true" ? true : false,
                        ChargePoints = x2.Element(ns + "chargePoints").Value == "true" ? true : false
                    }).First(),
                    Order = short.Parse(x1.Element(ns + "order").Value),
                    Options = x1.Descendants(ns + "options").Select(x2 => new Option{
                        Id = long.Parse(x2.Element(ns + "id").Value),
                        Value = x2.Element(ns + "value").Value,
                        UseDefaultValue = x2.Element(ns + "useDefaultValue").Value == "true" ? true : false
                    }).ToList(),
                    Representation = int.Parse(x1.Element(ns + "representation").Value),
                    Type = x1.Descendants().Where(x2 => x2.Name.LocalName == "type").Select(x2 => new WSClient.Model.Type{
                        Id = long.Parse(x2.Element(ns + "id").Value),
                        DataType = short.Parse(x2.Element(ns + "dataType").Value),
                        Length = int.Parse(x2.Element(ns + "length").Value)
                    }).First()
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
