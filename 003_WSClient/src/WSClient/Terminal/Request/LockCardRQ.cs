/*
 * Builds a SOAP LockCardRequest for a customer's card within a campaign and reads back only the
 * answer code. LockCardRQ overrides Body, which fills the envelope from CampaignID, CustomerID,
 * Card and the inherited SessionID. It also overrides HandleResonde, which loads the reply and
 * returns a LockCardRP.
 */
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using WSClient.Model;
using WSClient.Terminal.Response;
using Common;
using bravovan;

namespace WSClient.Terminal.Request
{
    public class LockCardRQ : TerminalRQ<LockCardRP>
    {
        
        public long CampaignID { get; set; }
        public long CustomerID { get; set; }
        public string Card { get; set; }

        /// <summary>
        /// The notes element is always sent empty. {2} and {3} are the campaign and customer ids
        /// and {4} is the escaped Card, so the argument list must keep that order.
        /// </summary>
        protected override string Body() {
			return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:LockCardRequest>
                             <fid:sessionID>{1}</fid:sessionID>
                             <fid:campaignID>{2}</fid:campaignID>
                             <fid:customerID>{3}</fid:customerID>
                             <fid:card>{4}</fid:card>
                             <fid:notes></fid:notes>
                          </fid:LockCardRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>",
                Settings.TERMINAL_AREA_NS, SessionID, CampaignID, CustomerID, SecurityElement.Escape(Card) );
		}


		/// <summary>
		/// Loads the reply without character checking. First then throws InvalidOperationException
		/// if no LockCardResponse element exists, and a missing answerCode throws when .Value is
		/// read.
		/// </summary>
		protected override LockCardRP HandleResonde( string responseString ) {
            XDocument doc = null;
			var settings = new XmlReaderSettings {
                CheckCharacters = false
            };

			using ( StringReader s = new StringReader( responseString ) )
            using ( XmlReader r = XmlReader.Create( s, settings ) ) {
                doc = XDocument.Load( r );
            }

            string ns = "{" + Settings.TERMINAL_AREA_NS + "}";
            string ns2 = "{" + Settings.TERMINAL_AREA_NS2 + "}";

            return ( from p in doc.Descendants()
                        where p.Name.LocalName == "LockCardResponse"
                        select new LockCardRP {
                            AnswerCode = int.Parse( p.Element( ns + "answerCode" ).Value )
                            }).First();
        }
    }

}
