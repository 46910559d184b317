/*
 * Builds a SOAP request for a card's information and maps the reply into a GetInfoRP holding the
 * answer code and one fully populated customer. GetInfoRQ overrides TerminalRQ<GetInfoRP>: Body
 * writes the envelope from Card, ForeignId and the inherited SessionID, and HandleResonde loads
 * the reply and walks it with nested LINQ queries. Customer fields, personal info, privacy,
 * interest areas, dynamic fields and area flags are read strictly, so a missing element throws.
 * The integer fields of the balance data fall back to 0 when they are absent or unparsable. The
 * answer code comes from Settings.TERMINAL_AREA_NS, and everything inside the customer comes from
 * Settings.TERMINAL_AREA_NS2.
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
    public class GetInfoRQ: TerminalRQ<GetInfoRP>
    {

        /// <summary>
        /// Escaped with SecurityElement.Escape before being placed in the envelope, so a card text
        /// such as 12&lt;34 is sent as 12&amp;lt;34.
        /// </summary>
        public string Card { get; set; }
        /// <summary>
        /// Written into the foreignId element as the decimal text of the long.
        /// </summary>
        public long ForeignId { get; set; }

        /// <summary>
        /// {0} is the namespace bound to the fid prefix, {1} is SessionID, {2} is the escaped Card
        /// and {3} is ForeignId. The arguments after the template must stay in the order of these
        /// indexes.
        /// </summary>
        protected override string Body() {
			return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetInfoRequest>
                                 <fid:sessionID>{1}</fid:sessionID>
                                 <fid:card>{2}</fid:card>
                                 <fid:foreignId>{3}</fid:foreignId>
                              </fid:GetInfoRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>", Settings.TERMINAL_AREA_NS, SessionID, SecurityElement.Escape(Card), ForeignId);
		}


		/// <summary>
		/// The nested queries are deferred, but First, FirstOrDefault and ToList force them before
		/// the method returns, so every exception from a malformed reply surfaces inside this call.
		/// </summary>
		protected override GetInfoRP HandleResonde( string responseString ) {
            XDocument doc = null;
			// Turning CheckCharacters off means character references or characters outside the XML
			// range in the reply do not make XDocument.Load throw.
			var settings = new XmlReaderSettings {
                CheckCharacters = false
            };

			using ( StringReader s = new StringReader( responseString ) )
            using ( XmlReader r = XmlReader.Create( s, settings ) ) {
                // The whole reply is read into memory here, before the readers are disposed at the
                // end of the using block.
                doc = XDocument.Load( r );
            }

            // The braced namespace prepended to a local name converts to a namespace-qualified
            // XName. answerCode is looked up in the first namespace and every customer field in
            // the second.
            string ns = "{" + Settings.TERMINAL_AREA_NS + "}";
            string ns2 = "{" + Settings.TERMINAL_AREA_NS2 + "}";

            // The customer is taken with FirstOrDefault(), so a reply with several customer elements keeps
            // only the first, and a reply with none leaves Customer null.
            return ( from p in doc.Descendants()
                        where p.Name.LocalName == "GetInfoResponse"
                        select new GetInfoRP {
                            // GetInfoResponse is found by local name at any depth, and First
                            // throws InvalidOperationException if it is absent. A missing
                            // answerCode makes .Value throw NullReferenceException.
                            AnswerCode = int.Parse( p.Element( ns + "answerCode" ).Value ),
                            Customer =
                            ( from cl in p.Descendants()
                                where cl.Name.LocalName == "customer"
                                select new CustomerTerminal {
                                    // These customer-level fields use Parse and .Value directly,
                                    // so each listed element must exist, and must hold a valid
                                    // number where one is parsed. IssuedDate is kept as raw text,
                                    // not parsed.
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
                                    IssuedDate = cl.Element( ns2 + "issuedDate" ).Value,
                                    TotalMoneyInSale = Utilities.ConvertDouble( cl.Element( ns2 + "totalMoneyInSale" ).Value ),
                                    PaidMoneyInSale = Utilities.ConvertDouble( cl.Element( ns2 + "paidMoneyInSale" ).Value ),
                                    Registration_shop_id = long.Parse(cl.Element( ns2 + "registration_shop_id" ).Value),
                                    Registration_net_id = long.Parse(cl.Element( ns2 + "registration_net_id" ).Value),
                                    Registration_shop_foreign_id = long.Parse(cl.Element( ns2 + "registration_shop_foreign_id" ).Value),
                                    Registration_net_foreign_id = long.Parse(cl.Element( ns2 + "registration_net_foreign_id" ).Value),
                                    BalanceData =
                                    (from bd in cl.Descendants()
                                        where bd.Name.LocalName == "balanceData"
                                        select new CustomerBalanceTerminal {
                                            // The balance integers use TryParse on ?.Value. A
                                            // missing element passes null, TryParse returns false
                                            // and the field becomes 0; text such as abc also gives
                                            // 0. The double fields hand the possibly null text to
                                            // Utilities.ConvertDouble. The balanceData element
                                            // itself is still required, because First() throws
                                            // when a customer has none.
                                            Category = int.TryParse( bd.Element( ns2 + "category" )?.Value, out int o_category ) ? o_category : 0,
                                            Status = short.TryParse( bd.Element( ns2 + "status" )?.Value, out short o_status ) ? o_status : (short)0,
                                            CardType = short.TryParse( bd.Element( ns2 + "cardType" )?.Value, out short o_cardType ) ? o_cardType : (short)0,
                                            PointsCharged = Utilities.ConvertDouble(bd.Element(ns2 + "pointsCharged")?.Value),
                                            PointsUsed = Utilities.ConvertDouble( bd.Element( ns2 + "pointsUsed" )?.Value ),
                                            CreditsCharged = Utilities.ConvertDouble(bd.Element(ns2 + "creditsCharged")?.Value),
                                            CreditsUsed = Utilities.ConvertDouble( bd.Element( ns2 + "creditsUsed" )?.Value ),
                                            CreditsGiftCharged = Utilities.ConvertDouble(bd.Element(ns2 + "creditsGiftCharged")?.Value),
                                            CreditsGiftUsed = Utilities.ConvertDouble( bd.Element( ns2 + "creditsGiftUsed" )?.Value ),
                                            RechargesCard = Utilities.ConvertDouble(bd.Element(ns2 + "rechargesCard")?.Value),
                                            UsesCard = short.TryParse( bd.Element( ns2 + "usesCard" )?.Value, out short o_usesCard ) ? o_usesCard : (short)0,
                                            Balance_points = Utilities.ConvertDouble(bd.Element(ns2 + "balance_points")?.Value),
                                            Balance_credits = Utilities.ConvertDouble( bd.Element( ns2 + "balance_credits" )?.Value ),
                                            Balance_gift_credits = Utilities.ConvertDouble(bd.Element(ns2 + "balance_gift_credits")?.Value),
                                            Total_money_in_sale = Utilities.ConvertDouble( bd.Element( ns2 + "total_money_in_sale" )?.Value ),
                                            Paid_money_in_sale = Utilities.ConvertDouble( bd.Element( ns2 + "paid_money_in_sale" )?.Value ),
                                            PointsChargedCount = int.TryParse( bd.Element( ns2 + "pointsChargedCount" )?.Value, out int o_pointsChargedCount ) ? o_pointsChargedCount : 0,
                                            PointsUsedCount = int.TryParse( bd.Element( ns2 + "pointsUsedCount" )?.Value, out int o_pointsUsedCount ) ? o_pointsUsedCount : 0,
                                            creditsUsedCount = int.TryParse( bd.Element( ns2 + "creditsUsedCount" )?.Value, out int o_creditsUsedCount ) ? o_creditsUsedCount : 0,
                                            creditsGiftUsedCount = int.TryParse( bd.Element( ns2 + "creditsGiftUsedCount" )?.Value, out int o_creditsGiftUsedCount ) ? o_creditsGiftUsedCount : 0,
                                            PointsToExpire = Utilities.ConvertDouble(bd.Element( ns2 + "pointsToExpire" )?.Value ),
                                            ExpiredPoints = Utilities.ConvertDouble(bd.Element(ns2 + "expiredPoints")?.Value),
                                            PointsToMoney = Utilities.ConvertDouble(bd.Element(ns2 + "pointsToMoney")?.Value)
                                        }).First(),
                                PersonalInfo =
                                (from pi in cl.Descendants()
                                    where pi.Name.LocalName == "personalInfo"
                                    select new CustomerPersonalInfo {
                                        // A personalInfo element is required under the customer,
                                        // or the trailing First() throws. Its string fields take
                                        // the element text as is, so an empty element such as
                                        // <notes/> gives an empty string rather than null.
                                        // Birthdate goes through Utilities.ParseDate.
                                        IdentityCard = pi.Element( ns2 + "identityCard" ).Value,
                                        Name = pi.Element( ns2 + "name" ).Value,
                                        Surname = pi.Element( ns2 + "surname" ).Value,
                                        Gender = pi.Element( ns2 + "gender" ).Value,
                                        Birthdate = Utilities.ParseDate( pi.Element( ns2 + "birthdate" ).Value ),
                                        Notes = pi.Element( ns2 + "notes" ).Value,
                                        UserName = pi.Element( ns2 + "userName" ).Value,
                                        Privacy =
                                        (from dm in pi.Descendants()
                                            where dm.Name.LocalName == "privacy"
                                            select new PersonalInfoPrivacy {
                                                // Each boolean is true only when the text is exactly
                                                // true, compared case-sensitively, so True or 1
                                                // gives false. Flags is parsed as a short and throws
                                                // OverflowException on values above 32767.
                                                Flags = short.Parse( dm.Element( ns2 + "flags" ).Value ),
                                                UsedForPromotions = dm.Element( ns2 + "usedForPromotions" ).Value == "true",
                                                UsedForStatistics = dm.Element( ns2 + "usedForStatistics" ).Value == "true",
                                                UsedByOthers = dm.Element( ns2 + "usedByOthers" ).Value == "true",
                                                CanGetCurrentLocation = dm.Element( ns2 + "canGetCurrentLocation" ).Value == "true",
                                                CanComunicaVerification = dm.Element( ns2 + "canComunicaVerification" ).Value == "true"
                                            }).First(),
                                        MailContactData = pi.Element(ns2 + "mailContactData").Value,
                                        MobileContactData = pi.Element(ns2 + "mobileContactData").Value,
                                        TelephoneContactData = pi.Element(ns2 + "telephoneContactData").Value,
                                        FaxContactData = pi.Element(ns2 + "faxContactData").Value,
                                        Address = pi.Element(ns2 + "address").Value,
                                        AddressNumber = pi.Element(ns2 + "addressNumber").Value,
                                        AddressPrefix = pi.Element(ns2 + "addressPrefix").Value,
                                        Zip = pi.Element(ns2 + "zip").Value,
                                        Country = long.Parse(pi.Element(ns2 + "country").Value),
                                        GeoLevel1 = long.Parse(pi.Element(ns2 + "geoLevel1").Value),
                                        GeoLevel2 = long.Parse(pi.Element(ns2 + "geoLevel2").Value),
                                        GeoLevel3 = long.Parse(pi.Element(ns2 + "geoLevel3").Value),
                                        GeoLevel4 = long.Parse(pi.Element(ns2 + "geoLevel4").Value),
                                        GeoLevel5 = long.Parse(pi.Element(ns2 + "geoLevel5").Value),
                                        FacebookId = pi.Element(ns2 + "facebookId").Value,
                                        TwitterId = pi.Element(ns2 + "twitterId").Value,
                                        InstagramId = pi.Element(ns2 + "instagramId").Value,
                                        YoutubeId = pi.Element(ns2 + "youtubeId").Value,
                                        InterestArea =
                                        (from ia in pi.Descendants(ns2 + "interestAreas")
                                            select new PersonalInfoInterestArea {
                                                // Unlike the local-name filters above, interestAreas
                                                // is matched by its full ns2 name. Each such element
                                                // becomes one entry, and a reply with none yields an
                                                // empty list.
                                                Id = long.Parse( ia.Element(ns2 + "id").Value),
                                                Active = ia.Element(ns2 + "active").Value == "true"
                                            }).ToList(),
                                        DynamicFieldList =
                                        (from df in pi.Descendants(ns2 + "customerDynamicFields")
                                            select new PersonalInfoDynamicField {
                                                // Each customerDynamicFields element in ns2 becomes
                                                // one id and value pair. Repeated ids are kept as
                                                // separate entries in document order.
                                                Id = long.Parse(df.Element(ns2 + "id").Value),
                                                Value = df.Element(ns2 + "value").Value
                                            }).ToList()
                                    }).First(),
                                CustomerAreaFlags =
                                (from af in cl.Descendants(ns2 + "customerAreaFlags")
                                    select new CustomerAreaFlags {
                                        // customerAreaFlags must exist under the customer in the
                                        // ns2 namespace, otherwise First throws. Its booleans use
                                        // the same exact comparison with true as the privacy
                                        // flags.
                                        Flags = int.Parse( af.Element(ns2 + "flags").Value),
                                        UseWeb = af.Element(ns2 + "useWeb").Value == "true",
                                        UseiOS = af.Element(ns2 + "useiOS").Value == "true",
                                        UseAndroid = af.Element(ns2 + "useAndroid").Value == "true",
                                        UseJME = af.Element(ns2 + "useJME").Value == "true",
                                        UseBB = af.Element(ns2 + "useBB").Value == "true"
                                    }).First()
                            }).FirstOrDefault()
                        }).First();
        }


    }
}
