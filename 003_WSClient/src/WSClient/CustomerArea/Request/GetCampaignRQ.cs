/*
 * Asks the customer-area service for the campaign configuration tied to the session, and maps the
 * reply to a GetCampaignRP holding one Campaign. The request carries only the session. The reply
 * gives campaign details plus a CompleteCustomerFields block with show, mandatory and read-only
 * flags for each customer data field. These flags are read from element names that match the
 * property names in lower camel case.
 */
using bravovan;
using bravovan.CustomerArea;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.IO;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Declares no per-request properties; the only input, Session, is not declared in this class.
    /// </summary>
    public class GetCampaignRQ : CustomerAreaRQ<GetCampaignRP>
    {
        /// <summary>
        /// Empty constructor, so nothing needs setting before Body is called.
        /// </summary>
        public GetCampaignRQ()
        { }

        /// <summary>
        /// Builds the envelope with just the session inside GetCampaignRequest.
        /// </summary>
        protected override string Body()
        { 
            // The spaces after some tags and inside "<fid:session >" are whitespace that XML
            // allows there, so the parsed request is the same as it would be without them.
            return "<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='"+Settings.CUSTOMER_AREA_NS+"'>" +
                        "<soapenv:Header/> "+
                        "<soapenv:Body>  "+
                        "<fid:GetCampaignRequest>   "+
                            "<fid:session >"+Session+"</fid:session>"+
                        "</fid:GetCampaignRequest>"+
                    "</soapenv:Body>"+
                  "</soapenv:Envelope>";
        }

        /// <summary>
        /// Every level is taken with First and every field is read straight from .Value, so the
        /// reply must be complete or an exception reaches the caller.
        /// </summary>
        protected override GetCampaignRP HandleResonde(string responseString)
        {
            // Filled inside the using block and read after the readers are disposed, since the
            // whole document is already in memory.
            XDocument xdoc;
            // Namespace prefix in "{uri}" form; ns + "id" yields the qualified XName of the id
            // child.
            var ns = "{"+ Settings.CUSTOMER_AREA_NS +"}";
            // CheckCharacters false keeps the reader from rejecting characters outside the XML
            // range in the reply text.
            using(var stringReader =new StringReader(responseString))
            using(var xmlReader = XmlReader.Create(stringReader,new XmlReaderSettings{
                    CheckCharacters=false
                }))
            {
                xdoc = XDocument.Load(xmlReader);
            }
            // The response, campaign and completeCustomerFields elements are found by local name
            // at any depth, while their fields must be in the customer-area namespace. If any of
            // the three is absent, First throws InvalidOperationException. Each field element is
            // required: a missing one makes .Value throw NullReferenceException, and non-numeric
            // id, code or amount text makes long.Parse or int.Parse throw. A boolean is true only
            // for the exact text "true", so "True" or "1" both map to false. Example: with
            // <showEmail>true</showEmail> and an empty isMandatoryEmail, ShowEmail is true and
            // IsMandatoryEmail is false.
            return xdoc.Descendants().Where(x => x.Name.LocalName == "GetCampaignResponse").Select(x => new GetCampaignRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                Campaign = x.Descendants().Where(x1 => x1.Name.LocalName == "campaign").Select(x1 => new Campaign
                {
                    Id = long.Parse(x1.Element(ns + "id").Value),
                    Code = int.Parse(x1.Element(ns + "code").Value),
                    Name = x1.Element(ns + "name").Value,
                    Description = x1.Element(ns + "description").Value,
                    DirLogo = x1.Element(ns + "dirLogo").Value,
                    PathImageAbsolute = x1.Element(ns + "pathImageAbsolute").Value,
                    PointsTag = x1.Element(ns + "pointsTag").Value,
                    CreditsTag = x1.Element(ns + "creditsTag").Value,
                    AmountDaysExpiration = int.Parse(x1.Element(ns + "amountDaysExpiration").Value),
                    AmountLastMovement = int.Parse(x1.Element(ns + "amountLastMovement").Value),
                    AmountPrizes = int.Parse(x1.Element(ns + "amountPrizes").Value),
                    CompleteCustomerFields = x1.Descendants().Where(x2 => x2.Name.LocalName == "completeCustomerFields").Select(x2 => new CompleteCustomerFields
                    {
                        ShowName = x2.Element(ns + "showName").Value == "true",
                        IsMandatoryName = x2.Element(ns + "isMandatoryName").Value == "true",
                        IsReadOnlyName = x2.Element(ns + "isReadOnlyName").Value == "true",
                        ShowSurname = x2.Element(ns + "showSurname").Value == "true",
                        IsMandatorySurname = x2.Element(ns + "isMandatorySurname").Value == "true",
                        IsReadOnlySurname = x2.Element(ns + "isReadOnlySurname").Value == "true",
                        ShowBirthdate = x2.Element(ns + "showBirthdate").Value == "true",
                        IsMandatoryBirthdate = x2.Element(ns + "isMandatoryBirthdate").Value == "true",
                        IsReadOnlyBirthdate = x2.Element(ns + "isReadOnlyBirthdate").Value == "true",
                        ShowAddress = x2.Element(ns + "showAddress").Value == "true",
                        IsMandatoryAddress = x2.Element(ns + "isMandatoryAddress").Value == "true",
                        IsReadOnlyAddress = x2.Element(ns + "isReadOnlyAddress").Value == "true",
                        ShowAddressPrefix = x2.Element(ns + "showAddressPrefix").Value == "true",
                        IsMandatoryAddressPrefix = x2.Element(ns + "isMandatoryAddressPrefix").Value == "true",
                        IsReadOnlyAddressPrefix = x2.Element(ns + "isReadOnlyAddressPrefix").Value == "true",
                        ShowZipCode = x2.Element(ns + "showZipCode").Value == "true",
                        IsMandatoryZipCode = x2.Element(ns + "isMandatoryZipCode").Value == "true",
                        IsReadOnlyZipCode = x2.Element(ns + "isReadOnlyZipCode").Value == "true",
                        ShowCountry = x2.Element(ns + "showCountry").Value == "true",
                        IsMandatoryCountry = x2.Element(ns + "isMandatoryCountry").Value == "true",
                        IsReadOnlyCountry = x2.Element(ns + "isReadOnlyCountry").Value == "true",
                        ShowGeoLevels = x2.Element(ns + "showGeoLevels").Value == "true",
                        IsMandatoryGeoLevels = x2.Element(ns + "isMandatoryGeoLevels").Value == "true",
                        IsReadOnlyGeoLevels = x2.Element(ns + "isReadOnlyGeoLevels").Value == "true",
                        ShowDNI = x2.Element(ns + "showDNI").Value == "true",
                        IsMandatoryDNI = x2.Element(ns + "isMandatoryDNI").Value == "true",
                        IsReadOnlyDNI = x2.Element(ns + "isReadOnlyDNI").Value == "true",
                        ShowDNIType = x2.Element(ns + "showDNIType").Value == "true",
                        IsMandatoryDNIType = x2.Element(ns + "isMandatoryDNIType").Value == "true",
                        IsReadOnlyDNIType = x2.Element(ns + "isReadOnlyDNIType").Value == "true",
                        ShowTelephone = x2.Element(ns + "showTelephone").Value == "true",
                        IsMandatoryTelephone = x2.Element(ns + "isMandatoryTelephone").Value == "true",
                        IsReadOnlyTelephone = x2.Element(ns + "isReadOnlyTelephone").Value == "true",
                        ShowFax = x2.Element(ns + "showFax").Value == "true",
                        IsMandatoryFax = x2.Element(ns + "isMandatoryFax").Value == "true",
                        IsReadOnlyFax = x2.Element(ns + "isReadOnlyFax").Value == "true",
                        ShowMobile = x2.Element(ns + "showMobile").Value == "true",
                        IsMandatoryMobile = x2.Element(ns + "isMandatoryMobile").Value == "true",
                        IsReadOnlyMobile = x2.Element(ns + "isReadOnlyMobile").Value == "true",
                        ShowEmail = x2.Element(ns + "showEmail").Value == "true",
                        IsMandatoryEmail = x2.Element(ns + "isMandatoryEmail").Value == "true",
                        IsReadOnlyEmail = x2.Element(ns + "isReadOnlyEmail").Value == "true",
                        ShowGender = x2.Element(ns + "showGender").Value == "true",
                        IsMandatoryGender = x2.Element(ns + "isMandatoryGender").Value == "true",
                        IsReadOnlyGender = x2.Element(ns + "isReadOnlyGender").Value == "true",
                        ShowNotes = x2.Element(ns + "showNotes").Value == "true",
                        IsMandatoryNotes = x2.Element(ns + "isMandatoryNotes").Value == "true",
                        IsReadOnlyNotes = x2.Element(ns + "isReadOnlyNotes").Value == "true",
                        ShowCustomerDataCanBeUsedForPromotions = x2.Element(ns + "showCustomerDataCanBeUsedForPromotions").Value == "true",
                        IsMandatoryCustomerDataCanBeUsedForPromotions = x2.Element(ns + "isMandatoryCustomerDataCanBeUsedForPromotions").Value == "true",
                        IsReadOnlyCustomerDataCanBeUsedForPromotions = x2.Element(ns + "isReadOnlyCustomerDataCanBeUsedForPromotions").Value == "true",
                        ShowCustomerDataCanBeUsedForStatistics = x2.Element(ns + "showCustomerDataCanBeUsedForStatistics").Value == "true",
                        IsMandatoryCustomerDataCanBeUsedForStatistics = x2.Element(ns + "isMandatoryCustomerDataCanBeUsedForStatistics").Value == "true",
                        IsReadOnlyCustomerDataCanBeUsedForStatistics = x2.Element(ns + "isReadOnlyCustomerDataCanBeUsedForStatistics").Value == "true",
                        ShowCustomerDataCanBeUsedByOthers = x2.Element(ns + "showCustomerDataCanBeUsedByOthers").Value == "true",
                        IsMandatoryCustomerDataCanBeUsedByOthers = x2.Element(ns + "isMandatoryCustomerDataCanBeUsedByOthers").Value == "true",
                        IsReadOnlyCustomerDataCanBeUsedByOthers = x2.Element(ns + "isReadOnlyCustomerDataCanBeUsedByOthers").Value == "true",
                        ShowAccountNumber = x2.Element(ns + "showAccountNumber").Value == "true",
                        IsMandatoryAccountNumber = x2.Element(ns + "isMandatoryAccountNumber").Value == "true",
                        IsReadOnlyAccountNumber = x2.Element(ns + "isReadOnlyAccountNumber").Value == "true",
                        ShowFrequentFlyerNumber = x2.Element(ns + "showFrequentFlyerNumber").Value == "true",
                        IsMandatoryFrequentFlyerNumber = x2.Element(ns + "isMandatoryFrequentFlyerNumber").Value == "true",
                        IsReadOnlyFrequentFlyerNumber = x2.Element(ns + "isReadOnlyFrequentFlyerNumber").Value == "true"

                    }).First()
                }).First()
            }).First();
        }
    }
}
