/*
 * Builds a SOAP request that asks for the customers matching an identity card within a campaign,
 * and turns the SOAP reply into a GetCustomersByDNIRP. GetCustomersByDNIRQ overrides two members
 * of TerminalRQ<GetCustomersByDNIRP>: Body writes the envelope from IdentityCard, CampaignID and
 * the inherited SessionID, and HandleResonde parses the reply text. The request wrapper and answer
 * code use Settings.TERMINAL_AREA_NS, while each customer's fields and balance data are read from
 * Settings.TERMINAL_AREA_NS2. Parsing is strict: every field is read with Element(...).Value, so a
 * missing child element throws instead of producing a default.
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
    public class GetCustomersByDNIRQ : TerminalRQ<GetCustomersByDNIRP>
    {

        /// <summary>
        /// Passed through SecurityElement.Escape in Body, so characters such as &lt; or &amp;
        /// become entities and cannot break the XML; for example A&amp;B is sent as A&amp;amp;B.
        /// </summary>
        public string IdentityCard { get; set; }
        /// <summary>
        /// Written with the default formatting of a long, so 42 appears as
        /// &lt;fid:campaignID&gt;42&lt;/fid:campaignID&gt;.
        /// </summary>
        public long CampaignID { get; set; }

        /// <summary>
        /// The placeholders map {0} to the namespace bound to the fid prefix, {1} to SessionID, {2}
        /// to the escaped IdentityCard and {3} to CampaignID. Any literal brace added to the
        /// template must be doubled as {{ or }}, or string.Format throws FormatException.
        /// </summary>
        protected override string Body() {
			return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetCustomersByDNIRequest>
                                 <fid:sessionID>{1}</fid:sessionID>
                                 <fid:identityCard>{2}</fid:identityCard>
                                 <fid:campaignID>{3}</fid:campaignID>
                              </fid:GetCustomersByDNIRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>", Settings.TERMINAL_AREA_NS, SessionID, SecurityElement.Escape(IdentityCard), CampaignID);
		}

		protected override GetCustomersByDNIRP HandleResonde( string responseString ) {
            XDocument doc = null;
			// With CheckCharacters off, the reader accepts character references and characters
			// outside the XML character range, so a reply containing them loads instead of
			// throwing XmlException.
			var settings = new XmlReaderSettings {
                CheckCharacters = false
            };

			// The readers are disposed as soon as the XDocument is built; the loaded tree is held
			// in memory, so the queries below do not need them.
			using ( StringReader s = new StringReader( responseString ) )
            using ( XmlReader r = XmlReader.Create( s, settings ) ) {
                doc = XDocument.Load( r );
            }

            // Wrapping the namespace in braces gives the {namespace}localName form that converts
            // implicitly to an XName, so ns + "answerCode" matches answerCode only in that
            // namespace.
            string ns = "{" + Settings.TERMINAL_AREA_NS + "}";
            string ns2 = "{" + Settings.TERMINAL_AREA_NS2 + "}";

            // The response element is matched by local name alone, whatever its namespace, but its
            // children are looked up with exact namespaces. First throws InvalidOperationException
            // when no GetCustomersByDNIResponse element exists anywhere in the reply.
            return ( from p in doc.Descendants()
                        where p.Name.LocalName == "GetCustomersByDNIResponse"
                        select new GetCustomersByDNIRP {
                            // Element returns null when answerCode is missing, so .Value throws
                            // NullReferenceException; int.Parse throws FormatException on text
                            // that is not an integer.
                            AnswerCode = int.Parse( p.Element( ns + "answerCode" ).Value ),
                            CustomerList =
                            ( from cl in p.Descendants()
                            where cl.Name.LocalName == "customer"
                            select new CustomerTerminal {
                                // Every descendant named customer, at any depth, becomes one entry
                                // of CustomerList in document order; a reply with no customer
                                // elements gives an empty list rather than an error.
                                Id = long.Parse( cl.Element( ns2 + "id" ).Value ),
                                CampaignId = long.Parse( cl.Element( ns2 + "campaignId" ).Value ),
                                Card = cl.Element( ns2 + "card" ).Value,
                                FidelyCode = cl.Element( ns2 + "fidelyCode" ).Value,
                                ParentCustomerId = long.Parse( cl.Element( ns2 + "parentCustomerId" ).Value ),
                                MlmCustomerId = long.Parse( cl.Element( ns2 + "mlmCustomerId" ).Value ),
                                ZoneId = long.Parse( cl.Element( ns2 + "zoneId" ).Value ),
                                ZoneForeignId = long.Parse( cl.Element( ns2 + "zoneForeignId" ).Value ),
                                Customer_area_status = int.Parse( cl.Element( ns2 + "customer_area_status" ).Value ),
                                TotalExchangedPrizes = int.Parse( cl.Element( ns2 + "totalExchangedPrizes" ).Value ),
                                TotalManualDischargedPoints = Utilities.ConvertDouble(cl.Element(ns2 + "totalManualDischargedPoints").Value),
                                TotalDischargedPointsInSale = Utilities.ConvertDouble(cl.Element(ns2 + "totalDischargedPointsInSale").Value),
                                TotalDischargedPointsInExchanged = Utilities.ConvertDouble(cl.Element(ns2 + "totalDischargedPointsInExchanged").Value),
                                TotalDischargedPointsInTransfer = Utilities.ConvertDouble(cl.Element(ns2 + "totalDischargedPointsInTransfer").Value),
                                BalanceData =
                                (from bd in cl.Descendants()
                                where bd.Name.LocalName == "balanceData"
                                select new CustomerBalanceTerminal {
                                    // Each customer must contain a balanceData element: the
                                    // trailing First() keeps only the first one and throws when
                                    // there is none.
                                    Category = int.Parse(bd.Element(ns2 + "category").Value),
                                    Status = short.Parse(bd.Element(ns2 + "status").Value),
                                    CardType = short.Parse(bd.Element(ns2 + "cardType").Value),
                                    PointsCharged = Utilities.ConvertDouble(bd.Element(ns2 + "pointsCharged").Value),
                                    PointsUsed = Utilities.ConvertDouble(bd.Element(ns2 + "pointsUsed").Value),
                                    CreditsCharged = Utilities.ConvertDouble(bd.Element(ns2 + "creditsCharged").Value),
                                    CreditsUsed = Utilities.ConvertDouble(bd.Element(ns2 + "creditsUsed").Value),
                                    CreditsGiftCharged = Utilities.ConvertDouble(bd.Element(ns2 + "creditsGiftCharged").Value),
                                    CreditsGiftUsed = Utilities.ConvertDouble(bd.Element(ns2 + "creditsGiftUsed").Value),
                                    RechargesCard = Utilities.ConvertDouble(bd.Element(ns2 + "rechargesCard").Value),
                                    UsesCard = short.Parse(bd.Element(ns2 + "usesCard").Value),
                                    Balance_points = Utilities.ConvertDouble(bd.Element(ns2 + "balance_points").Value),
                                    Balance_credits = Utilities.ConvertDouble(bd.Element(ns2 + "balance_credits").Value),
                                    Balance_gift_credits = Utilities.ConvertDouble(bd.Element(ns2 + "balance_gift_credits").Value),
                                    Total_money_in_sale = Utilities.ConvertDouble(bd.Element(ns2 + "total_money_in_sale").Value),
                                    Paid_money_in_sale = Utilities.ConvertDouble(bd.Element(ns2 + "paid_money_in_sale").Value),
                                    PointsChargedCount = int.Parse(bd.Element(ns2 + "pointsChargedCount").Value),
                                    PointsUsedCount = int.Parse(bd.Element(ns2 + "pointsUsedCount").Value),
                                    creditsUsedCount = int.Parse(bd.Element(ns2 + "creditsUsedCount").Value),
                                    creditsGiftUsedCount = int.Parse(bd.Element(ns2 + "creditsGiftUsedCount").Value),
                                    PointsToExpire = Utilities.ConvertDouble(bd.Element(ns2 + "pointsToExpire").Value),
                                    ExpiredPoints = Utilities.ConvertDouble(bd.Element(ns2 + "expiredPoints").Value),
                                    PointsToMoney = Utilities.ConvertDouble(bd.Element(ns2 + "pointsToMoney").Value)
                                    }
                                    ).First()
                                }).ToList()
                            }).First();
        }


    }

}
