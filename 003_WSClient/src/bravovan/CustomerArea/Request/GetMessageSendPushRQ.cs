/*
 * Sends the session, a date range and optional pagination in a GetMessageSendPushRequest, then
 * maps the reply into a GetMessageSendPushRP. Body writes sessionID, DateFrom and DateTo formatted
 * by Utilities.DateFormat, and the XML from Pagination.toXMLString when Pagination is set.
 * HandleResonde builds one MessageSend for each direct messageSend child, plus an optional
 * Pagination taken from the first pagination element.
 */
using bravovan.CustomerArea.Response;
using bravovan.Common;
using bravovan.Model;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using WSClient;
using WSClient.Model;

namespace bravovan.CustomerArea.Request
{
    public class GetMessageSendPushRQ : CustomerAreaRQ <GetMessageSendPushRP>
    {
        /// <summary>
        /// DateFrom and DateTo are public fields and are always written. When left unset they hold
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DateFrom;
        public DateTime DateTo;
        /// <summary>
        /// When this is null no pagination XML is emitted. Otherwise its toXMLString output is
        /// inserted verbatim inside the request element.
        /// </summary>
        public Model.Pagination Pagination;

        public GetMessageSendPushRQ() : base()
        {
        }

        protected override string Body()
        {
            // ChangePasswordRQ and GetCustomerRQ use a session element, but this request names it
            // sessionID.
            String json = "<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.CUSTOMER_AREA_NS + "'>" +
                            @"<soapenv:Header/> 
                            <soapenv:Body>  
                                <fid:GetMessageSendPushRequest>   
                                    <fid:sessionID>" + Session + @"</fid:sessionID>    
                                    <fid:dateFrom>" + Utilities.DateFormat(DateFrom) + @"</fid:dateFrom>    
                                    <fid:dateTo>" + Utilities.DateFormat(DateTo) + @"</fid:dateTo>      
                                    " + (Pagination != null ? Pagination.toXMLString() : "") + @"
                                </fid:GetMessageSendPushRequest>                    
                            </soapenv:Body>
                     </soapenv:Envelope> ";
            return json;
        }

        protected override GetMessageSendPushRP HandleResonde(string responseString)
        {

            XDocument xmlDocument;

            // CheckCharacters is off so invalid-range characters in message subjects or bodies do
            // not stop the load.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                CheckCharacters = false
            };


            using (StringReader txtReader = new StringReader(responseString))
            {

                using (XmlReader xmlReader = XmlReader.Create(txtReader, settings))
                {
                    xmlDocument = XDocument.Load(xmlReader);
                }

            }

            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";
            // First throws if GetMessageSendPushResponse is absent. Each messageSend field is read
            // with .Value and parsed without guards, so a missing element throws
            // NullReferenceException and a bad number throws FormatException. Pagination uses
            // FirstOrDefault, so a reply without a pagination element leaves Pagination null. Its
            // element names are matched case-sensitively, including InitLimit with a capital I.
            GetMessageSendPushRP result = xmlDocument.Descendants().Where(x1 => x1.Name.LocalName == "GetMessageSendPushResponse").Select(x => new GetMessageSendPushRP
            {
                AnswerCode = Int32.Parse(x.Element(ns + "answerCode").Value),
                MessageSendList = x.Elements(ns + "messageSend").Select(x1 => new MessageSend
                {
                    Id = long.Parse(x1.Element(ns + "id").Value),
                    Subject = x1.Element(ns + "subject").Value,
                    Body = x1.Element(ns + "body").Value,
                    PromotionId = long.Parse(x1.Element(ns + "promotionId").Value),
                    NewId = long.Parse(x1.Element(ns + "newId").Value),
                    Status = short.Parse(x1.Element(ns + "status").Value),
                    SendingDate = Utilities.ParseDate(x1.Element(ns + "sendingDate").Value)
                }).ToList(),
                Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination").Select(x1 => new Model.Pagination
                {
                    InitLimit = int.Parse(x1.Element(ns + "InitLimit").Value),
                    RowCount = int.Parse(x1.Element(ns + "rowCount").Value),
                    RecordsTotal = int.Parse(x1.Element(ns + "recordsTotal").Value),
                    ActualPage = int.Parse(x1.Element(ns + "actualPage").Value),
                    TotalPages = int.Parse(x1.Element(ns + "totalPages").Value),
                }).FirstOrDefault()
            }).First();
            return result;
        }
    }
}
