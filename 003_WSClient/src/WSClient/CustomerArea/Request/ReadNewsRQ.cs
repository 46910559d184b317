/*
 * Builds a SOAP ReadNewsRequest carrying the session and a news id, and returns the answer code
 * parsed from the first ReadNewsResponse element in the reply.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using bravovan;
using bravovan.CustomerArea;
using WSClient.CustomerArea.Response;

namespace WSClient.CustomerArea.Request
{
    public class ReadNewsRQ : CustomerAreaRQ<ReadNewsRP>
    {
        /// <summary>
        /// Not nullable, so idNews is always written; if it is never set, it goes out as 0.
        /// </summary>
        public Int64 IdNews { get; set; }

        public ReadNewsRQ()
        {

        }

        protected override string Body()
        {

            // IdNews is formatted as a number and Session is inserted as it is; no value in this
            // envelope goes through escaping.
            return String.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:ReadNewsRequest>
                                 <fid:sessionID>{1}</fid:sessionID>
                                 <fid:idNews>{2}</fid:idNews>
                              </fid:ReadNewsRequest>
                           </soapenv:Body>
                    </soapenv:Envelope>", Settings.CUSTOMER_AREA_NS, Session, IdNews);
        }

        /// <summary>
        /// Matches ReadNewsResponse by local name only and reads answerCode in CUSTOMER_AREA_NS.
        /// First throws when no response element exists, and int.Parse throws when answerCode is
        /// absent or not numeric.
        /// </summary>
        protected override ReadNewsRP HandleResonde(string responseString)
        {
            XDocument xmlDoc;
            XmlReaderSettings settings = new System.Xml.XmlReaderSettings()
            {
                CheckCharacters = false
            };

            using (StringReader textReader = new StringReader(responseString))
            {
                using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
                {
                    xmlDoc = XDocument.Load(xmlReader);
                }
            }

            var ns = "{" + Settings.CUSTOMER_AREA_NS + "}";

            return (from response in xmlDoc.Descendants().Where(x => x.Name.LocalName == "ReadNewsResponse")
                    select new ReadNewsRP()
                    {
                        AnswerCode = int.Parse(response.Element(ns + "answerCode")?.Value)
                    })?.First();
        }
    }
}
