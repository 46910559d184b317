/*
 * Sends a terminal serial number with an operator's username and password in one SOAP request, and
 * reads back a session ID with the operator's details. Body concatenates the envelope, escaping
 * each value and adding foreignID only when it is non-null. HandleResonde loads the reply, finds
 * the SynchroAndLoginResponse element and maps answerCode, sessionID and the first operator,
 * including that operator's flag list and the first profile with its permission booleans.
 */
using System.Linq;
using Common;
using bravovan;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using WSClient.Terminal.Response;
using Newtonsoft.Json;

namespace WSClient.Terminal.Request
{
    /// <summary>
    /// Unlike the customer search, this request writes no session ID and declares only the first
    /// namespace. The session ID comes back in its response.
    /// </summary>
    public class SynchroAndLoginRQ : TerminalRQ<SynchroAndLoginRP>
    {
        /// <summary>
        /// The serial number, username and password elements are written on every call, each value
        /// escaped.
        /// </summary>
        public string SerialNumber { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// The only optional field: when it is null, the foreignID element is left out entirely.
        /// </summary>
        public string ForeignID { get; set; }

        /// <summary>
        /// Leaves ForeignID null, so the foreignID element is omitted unless it is set.
        /// </summary>
        public SynchroAndLoginRQ() : base()
        {
        }

        /// <summary>
        /// Escaping turns a password such as "a&lt;b" into "a&amp;lt;b", so it stays text inside
        /// its element.
        /// </summary>
        protected override string Body()
        {
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.TERMINAL_AREA_NS + @"'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:SynchroAndLoginRequest>
                             <fid:serialNumber>" + SecurityElement.Escape(SerialNumber) + @"</fid:serialNumber>
                             <fid:username>" + SecurityElement.Escape(Username) + @"</fid:username>
                             <fid:password>" + SecurityElement.Escape(Password) + @"</fid:password>
                             " + (ForeignID != null ? @"<fid:foreignID>" + SecurityElement.Escape(ForeignID) + @"</fid:foreignID>" : "") + @"
                          </fid:SynchroAndLoginRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
        }

        /// <summary>
        /// Uses the same load-and-query pattern as the customer search. A missing response,
        /// operator or profile element, any missing required child, or an unparsable number makes
        /// the call throw instead of returning a partial result.
        /// </summary>
        protected override SynchroAndLoginRP HandleResonde(string responseString)
        {
            XDocument xDoc;

            // As in the search request, characters outside the XML range do not stop the load.
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings() { CheckCharacters = false };
            using (var tr = new StringReader(responseString))
            using (var r = XmlReader.Create(tr, xmlReaderSettings))
                xDoc = XDocument.Load(r);

            // answerCode, sessionID and the flag entries are looked up in this first namespace.
            var ns = "{" + Settings.TERMINAL_AREA_NS + "}";
            // Operator fields, each flag's values and the profile's rights are read in this second
            // namespace.
            var ns2 = "{" + Settings.TERMINAL_AREA_NS2 + "}";

            return (from x in xDoc.Descendants() where x.Name.LocalName == "SynchroAndLoginResponse"
                    select new SynchroAndLoginRP
                    {
                        // Kept as raw text, so an empty sessionID element gives an empty string.
                        AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                        SessionID = x.Element(ns + "sessionID").Value,
                        Operator = (from x1 in x.Descendants() where x1.Name.LocalName == "operator"
                                    select new WSClient.Model.Operator
                                    {
                                        // Only the first operator element is used. Id is parsed as
                                        // an int and Language as a short.
                                        Id = int.Parse(x1.Element(ns2 + "id").Value),
                                        Username = x1.Element(ns2 + "username").Value,
                                        Name = x1.Element(ns2 + "name").Value,
                                        Surname = x1.Element(ns2 + "surname").Value,
                                        Language = short.Parse(x1.Element(ns2 + "language").Value),
                                        Flags = (from x2 in x1.Descendants(ns + "flags") select new WSClient.Model.Flag
                                        {
                                            // Flag entries are found under the name flags in the
                                            // first namespace, and each entry's inner flags and
                                            // isEnabled are then read in the second. No entries
                                            // give an empty list, and isEnabled is true only for
                                            // the exact text "true".
                                            Flags = short.Parse(x2.Element(ns2 + "flags").Value),
                                            IsEnabled = x2.Element(ns2 + "isEnabled").Value == "true",
                                        }).ToList(),
                                        Profile = (from x2 in x1.Descendants() where x2.Name.LocalName == "profile" 
                                                   select new WSClient.Model.Profile
                                                   {
                                                       // Each permission is true only for the exact text
                                                       // "true". A profile lacking any one of these
                                                       // children makes the whole call throw.
                                                       Rights = long.Parse(x2.Element(ns2 + "rights").Value),
                                                       CanDoNewCard = x2.Element(ns2 + "canDoNewCard").Value == "true",
                                                       CanChargeCredits = x2.Element(ns2 + "canChargeCredits").Value == "true",
                                                       CanDischargeCredits = x2.Element(ns2 + "canDischargeCredits").Value == "true",
                                                       CanChargePoints = x2.Element(ns2 + "canChargePoints").Value == "true",
                                                       CanDischargePoints = x2.Element(ns2 + "canDischargePoints").Value == "true",
                                                       CanDoSale = x2.Element(ns2 + "canDoSale").Value == "true",
                                                       CanApplyDiscount = x2.Element(ns2 + "canApplyDiscount").Value == "true",
                                                       CanAcceptVouchers = x2.Element(ns2 + "canAcceptVouchers").Value == "true",
                                                       CanDeliverPromotions = x2.Element(ns2 + "canDeliverPromotions").Value == "true",
                                                       CanLockCard = x2.Element(ns2 + "canLockCard").Value == "true",
                                                       CanUnlockCard = x2.Element(ns2 + "canUnlockCard").Value == "true",
                                                       CanReplaceCard = x2.Element(ns2 + "canReplaceCard").Value == "true",
                                                       CanSearchCustomer = x2.Element(ns2 + "canSearchCustomer").Value == "true",
                                                       CanExchangePrizes = x2.Element(ns2 + "canExchangePrizes").Value == "true",
                                                       CanDeliverPrizes = x2.Element(ns2 + "canDeliverPrizes").Value == "true",
                                                       CanExtendExpirationDate = x2.Element(ns2 + "canExtendExpirationDate").Value == "true",
                                                       CanModifyCategory = x2.Element(ns2 + "canModifyCategory").Value == "true",
                                                       CanDeliverStatusPoints = x2.Element(ns2 + "canDeliverStatusPoints").Value == "true",
                                                       CanRequestPoints = x2.Element(ns2 + "canRequestPoints").Value == "true",
                                                       CanCancelTransaction = x2.Element(ns2 + "canCancelTransaction").Value == "true",
                                                       CanTransferPoints = x2.Element(ns2 + "canTransferPoints").Value == "true",
                                                       CanCancelOtherTerminalTransactions = x2.Element(ns2 + "canCancelOtherTerminalTransactions").Value == "true",
                                                       CanCancelTransactionById = x2.Element(ns2 + "canCancelTransactionById").Value == "true",
                                                       CanLockCustomers = x2.Element(ns2 + "canLockCustomers").Value == "true",
                                                       CanUnlockCustomers = x2.Element(ns2 + "canUnlockCustomers").Value == "true",
                                                       CanModifyCustomer = x2.Element(ns2 + "canModifyCustomer").Value == "true",
                                                       CanDoCheckIn = x2.Element(ns2 + "canDoCheckIn").Value == "true",
                                                       CanDoCheckOut = x2.Element(ns2 + "canDoCheckOut").Value == "true",

                                                   }).First()
                                        }).First()
                    }).First();
        }
    }
}
