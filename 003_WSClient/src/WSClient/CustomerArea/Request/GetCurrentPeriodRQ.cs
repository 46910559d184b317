/*
 * Builds a SOAP request for the current period of the session and reads the reply into a
 * GetCurrentPeriodRP with the answer code and one Period. Body carries only the Session value from
 * the base class. HandleResonde loads the reply text with character checking off, finds the reply
 * element by local name and reads its children from the CUSTOMER_AREA_NS namespace.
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

namespace WSClient.CustomerArea.Request
{
    public class GetCurrentPeriodRQ : CustomerAreaRQ<GetCurrentPeriodRP>
    {

        public GetCurrentPeriodRQ() : base()
        {
        }

        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetCurrentPeriodRequest>
                                 <fid:session>{Session}</fid:session>
                              </fid:GetCurrentPeriodRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        protected override GetCurrentPeriodRP HandleResonde(string responseString)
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

            // Both First calls throw InvalidOperationException when the reply or its period
            // element is absent, so a parsed reply never has a null Period. periodId and zoneId
            // must parse as long; cicle, periodNbr and foreignId are copied as text, and the three
            // date fields go through Utilities.ParseDate. A missing child element makes .Value be
            // read on null, which throws.
            return xdoc.Descendants().Where(x => x.Name.LocalName == "GetCurrentPeriodResponse").Select(x => new GetCurrentPeriodRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                Period = x.Descendants().Where(x1 => x1.Name.LocalName == "period").Select(x1 => new Period
                {
                    PeriodId = long.Parse(x1.Element(ns + "periodId").Value),
                    Cicle = (x1.Element(ns + "cicle").Value),
                    PeriodNbr = (x1.Element(ns + "periodNbr").Value),
                    DateStart = Utilities.ParseDate(x1.Element(ns + "dateStart").Value),
                    Spurring1 = Utilities.ParseDate(x1.Element(ns + "spurring1").Value),
                    Spurring2 = Utilities.ParseDate(x1.Element(ns + "spurring2").Value),
                    ForeignId = (x1.Element(ns + "foreignId").Value),
                    ZoneId =  long.Parse(x1.Element(ns + "zoneId").Value)
                }).First()

            }).First();

        }
    }
}
