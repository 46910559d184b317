/*
 * Builds a SOAP request for the polls of a customer session, filtered by completion, activity,
 * response date range, poll kind and prize, and maps the SOAP reply to a GetPollsByCustomerRP.
 * Body writes every filter into the envelope. HandleResonde loads the reply leniently, finds the
 * response element by local name and builds polls with their flags, questions, choices, answer
 * link and completion points, plus the paging block. The namespace from Settings.CUSTOMER_AREA_NS
 * prefixes the request and qualifies most reply lookups.
 */
using System;
using System.Linq;
using System.Web;
using System.Xml;
using WSClient.CustomerArea.Response;
using bravovan;
using bravovan.CustomerArea;
using bravovan.Model;
using WSClient.Model;
using System.Xml.Linq;
using System.IO;
using Common;

namespace WSClient.CustomerArea.Request
{
    public class GetPollsByCustomerRQ : CustomerAreaRQ<GetPollsByCustomerRP>
    {
        /// <summary>
        /// The filters are plain strings copied as given into the envelope, with no date or value
        /// formatting here. A null value interpolates as an empty string, so its element is still
        /// sent, only empty.
        /// </summary>
        public string CompleteStatusFilter { get; set; }
        public string ActiveStatusFilter { get; set; }
        public string ResponseDateFrom { get; set; }
        public string ResponseDateTo { get; set; }
        public string PollKind { get; set; }
        public string PrizeId { get; set; }
        /// <summary>
        /// Optional; when it is null, Body leaves the paging element out entirely, unlike the
        /// filters, which are always written.
        /// </summary>
        public Pagination Pagination { get; set; }

        public GetPollsByCustomerRQ() : base()
        {
        }

        /// <summary>
        /// Returns the complete envelope text: the session first, then the filter elements in a
        /// fixed order, then the optional paging XML from toXMLString.
        /// </summary>
        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetPollsByCustomerRequest>
                                 <fid:session>{Session}</fid:session>                                 
                                 <fid:completeStatusFilter>{CompleteStatusFilter}</fid:completeStatusFilter>
                                 <fid:activeStatusFilter>{ActiveStatusFilter}</fid:activeStatusFilter>
                                 <fid:responseDateFrom>{ResponseDateFrom}</fid:responseDateFrom>
                                 <fid:responseDateTo>{ResponseDateTo}</fid:responseDateTo>
                                 <fid:pollKind>{PollKind}</fid:pollKind>
                                 <fid:prizeId>{PrizeId}</fid:prizeId>
                                {(Pagination != null ? Pagination.toXMLString() : "")}
                              </fid:GetPollsByCustomerRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        /// <summary>
        /// Uses the same loading and lookup pattern as the prizes request. First throws
        /// InvalidOperationException when no GetPollsByCustomerResponse element exists. Required
        /// children read through .Value, or parsed with int.Parse and long.Parse, throw on missing
        /// or non-numeric data. Boolean flags compare ?.Value with "true", so a missing element
        /// simply reads as false.
        /// </summary>
        protected override GetPollsByCustomerRP HandleResonde(string responseString)
        {
            XDocument document;
            System.Xml.XmlReaderSettings xs = new System.Xml.XmlReaderSettings();
            // Lets the reply load even when it carries characters outside the legal XML range.
            xs.CheckCharacters = false;
            using (StringReader strr = new StringReader(responseString))
            using (XmlReader xreader = XmlReader.Create(strr, xs))
            {
                document = XDocument.Load(xreader);
            }
            // XName prefix, so ns + "title" matches title only in the customer-area namespace. The
            // lookups below that test LocalName ignore the namespace.
            string ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            // Poll ids are kept as strings, while question and choice ids are parsed to long. A
            // poll's flags come from the first element named flags anywhere beneath the poll in
            // document order, matched by local name. Questions are found at any depth, but choices
            // and choiceByCategoryPoints only as direct children, and only the first
            // choiceByCategoryPoints of each choice is kept. AnswerLinks is built only when a
            // direct answerLinks child exists in the customer-area namespace; otherwise it is
            // null. For example, a poll without pointsGiveCompletePoll gets null there, and a
            // question without appliedInCalculation gets false.
            return document.Descendants().Where(x1 => x1.Name.LocalName == "GetPollsByCustomerResponse").Select(x => new GetPollsByCustomerRP()
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                Polls = x.Descendants(ns + "polls").Select(x1 => new Poll()
                {
                    Id = x1.Element(ns + "id").Value,
                    Title = x1.Element(ns + "title").Value,
                    Flags = x1.Descendants().Where(x2 => x2.Name.LocalName == "flags").Select(x2 => new FlagsPoll()
                    {
                        IsEnabled = x2.Element(ns + "isEnabled")?.Value == "true",
                        IsTrivia = x2.Element(ns + "isTrivia")?.Value == "true"
                    }).FirstOrDefault(),
                    DateFrom = Common.Utilities.ParseDate(x1.Element(ns + "dateFrom")?.Value),
                    DateTo = Common.Utilities.ParseDate(x1.Element(ns + "dateTo")?.Value),
                    UrlImage = x1.Element(ns + "urlImage")?.Value,
                    EffectiveDays = x1.Element(ns + "effectiveDays").Value,
                    Questions = x1.Descendants(ns + "questions").Select(x2 => new Question()
                    {
                        Id = long.Parse(x2.Element(ns + "id").Value),
                        Description =  x2.Element(ns + "description").Value,
                        Kind = int.Parse(x2.Element(ns + "kind").Value),
                        AppliedInCalculation = x2.Element(ns + "appliedInCalculation")?.Value == "true",
                        OrderToShow = int.Parse(x2.Element(ns + "orderToShow").Value),
                        Choices = x2.Elements().Where(x3 => x3.Name.LocalName == "choices").Select(x3 => new Choice()
                        {
                            Id = long.Parse(x3.Element(ns + "id").Value),
                            Description = x3.Element(ns + "description").Value,
                            Flags = x3.Descendants().Where(x4 => x4.Name.LocalName == "flags").Select(x4 => new FlagsChoice()
                            {
                                IsCorrect = x4.Element(ns + "isCorrect")?.Value == "true"
                            }).FirstOrDefault(),
                            ChoiceByCategoryPoints = x3.Elements().Where(x4 => x4.Name.LocalName == "choiceByCategoryPoints").Select(x4 => new CategoryChoice()
                            {
                                Id = x4.Element(ns + "id")?.Value,
                                PointsGive = Common.Utilities.ConvertDouble(x4.Element(ns + "pointsGive")?.Value),
                            }).FirstOrDefault()
                        }).ToList()
                    }).ToList(),
                    AnswerLinks = x1.Elements(ns + "answerLinks").Any() ? x1.Descendants().Where(x2 => x2.Name.LocalName == "answerLinks").Select(x2 => new AnswerLinks()
                    {
                        MovementId = x2.Element(ns+"movementId")?.Value,
                        Url =  x2.Element(ns + "url")?.Value
                    }).FirstOrDefault() : null,
                    PointsGiveCompletePoll = x1.Descendants().Where(x2 => x2.Name.LocalName == "pointsGiveCompletePoll").Select(x2 => new PointsGiveCompletePoll()
                    {
                        PointsGive = x2.Element(ns + "pointsGive").Value.ConvertDouble()
                    }).FirstOrDefault(),
                }).ToList(),
                Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination").Select(x1 => new Pagination()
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
