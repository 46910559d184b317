/*
 * Marks one push message, chosen by IdMessage, as read through the customer-area service, and
 * returns the answer code from the reply.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using bravovan.CustomerArea.Response;

namespace bravovan.CustomerArea.Request
{
    public class ReadPushRQ : CustomerAreaRQ<ReadPushRP>
    {
        public long IdMessage { get; set; }
        public ReadPushRQ()
        {
        }

        /// <summary>
        /// The message id goes in as a plain number and the session unescaped, under a sessionID
        /// element.
        /// </summary>
        protected override string Body()
        {

            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                        <soapenv:Header/>    
                        <soapenv:Body>
                            <fid:ReadPushRequest>
                                <fid:sessionID>{1}</fid:sessionID>    
                                <fid:idMessage>{2}</fid:idMessage>     
                                </fid:ReadPushRequest>      
                        </soapenv:Body>
                    </soapenv:Envelope>", Settings.CUSTOMER_AREA_NS, this.Session, IdMessage);
        }

        protected override ReadPushRP HandleResonde(string responseString)
        {
            XDocument doc;
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CheckCharacters = false; // resolves replacement character

            using (var stringReader = new StringReader(responseString))
            {
                using (var xmlReader = XmlReader.Create(stringReader, settings))
                {
                    doc = XDocument.Load(xmlReader);
                }
            }
            // The code is read from x.Value, the concatenated text of every node under
            // ReadPushResponse, with no namespace lookup. It parses only when that text is just
            // the number: <answerCode>0</answerCode> gives "0" and then 0. Any further text inside
            // the element makes int.Parse throw FormatException.
            return doc.Descendants()
              .Where(x => x.Name.LocalName == "ReadPushResponse")
               .Select(x => new ReadPushRP
               {
                   AnswerCode = int.Parse(x.Value),
               }).First();
        }
    }
}
