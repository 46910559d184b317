/*
 * Requests the periods of one zone from the back-office SOAP service and turns the reply into a
 * GetPeriodsRP. Body fills a fixed envelope with the service namespace, the session id and ZoneId.
 * HandleResonde loads the reply text as XML, finds the GetPeriodsResponse element, and maps its
 * answer code and each of its periods entries into a Period.
 */
using System;
namespace WSClient.BackOffice.Request
{
    using bravovan.BackOffice;
    using bravovan;
    using System;
    using System.Linq;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using WSClient.BackOffice.Response;
    using WSClient.Model;

    public class GetPeriodsRQ : BackOfficeRQ<GetPeriodsRP>
    {
        // Input Data
        public long ZoneId { get; set; }

        public GetPeriodsRQ() : base() { }

        protected override string Body()
        {
            // Placeholders {0}, {1} and {2} take the namespace, SessionID and ZoneId in that
            // order, so ZoneId 7 is written as <fid:zoneId>7</fid:zoneId>.
            return String.Format(
@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                        <soapenv:Header/>
                            <soapenv:Body>
                                <fid:GetPeriodsRequest>
                                    <fid:sessionId>{1}</fid:sessionId>
                                    <fid:zoneId>{2}</fid:zoneId>         
                            </fid:GetPeriodsRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>",
                Settings.BACK_OFFICE_NS,
                SessionID,
                ZoneId
            );
        }

        protected override GetPeriodsRP HandleResonde(string responseString)
        {
            XDocument doc;

            XmlReaderSettings settings = new XmlReaderSettings();
            // With character checking off, characters outside the XML character range do not make
            // the reader throw while the reply loads.
            settings.CheckCharacters = false;
            using (var sr = new StringReader(responseString))
                using (var reader = XmlReader.Create(sr, settings))
                    doc = XDocument.Load(reader);

            // A namespace wrapped in braces and joined to a local name forms a qualified XName.
            // answerCode and periods are read in the first namespace, and the fields inside each
            // period in the second.
            string n = "{" + Settings.BACK_OFFICE_NS + "}";

            string n2 = "{" + Settings.BACK_OFFICE_NS2 + "}";


            var response = from x in doc.Descendants()
                           where x.Name.LocalName == "GetPeriodsResponse"
                           select new GetPeriodsRP
                           {
                               AnswerCode = int.Parse(x.Element(n + "answerCode").Value),
                               Periods = (from x1 in x.Elements(n + "periods")
                                          select new Period
                                          {
                                              PeriodId = long.Parse(x1.Element(n2 + "id").Value),
                                              PeriodNbr = x1.Element(n2 + "periodNbr").Value,
                                              ForeignId = x1.Element(n2 + "foreignId").Value
                                          }).ToList()
                           };
            // The response element is matched by local name in any namespace, and the lazy query
            // projects only the first match. First throws InvalidOperationException when there is
            // none, and a missing child makes .Value throw NullReferenceException.
            return response.First();
        }
    }
}
