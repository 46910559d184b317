/*
 * Builds the SOAP envelope for an AnswerPollRequest and turns the reply into an AnswerPollRP. Body
 * writes the session, movement and poll ids, then one questionsAnswers block for each entry of
 * QuestionsAnswersList. The opening fragment leaves AnswerPollRequest open, so the closing tags
 * must be appended after the loop. HandleResonde parses the reply string into an XDocument and
 * reads answerCode from the first AnswerPollResponse element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WSClient.CustomerArea.Request
{
    public class AnswerPollRQ : bravovan.CustomerArea.CustomerAreaRQ<Response.AnswerPollRP>
    {
        public Int64 MovementID { get; set; }
        public string PollID { get; set; }
        public List<WSClient.Model.QuestionsAnswers> QuestionsAnswersList { get; set; }

        protected override string Body()
        {
            string Elements = String.Format(
                 @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                            <soapenv:Header/>
                            <soapenv:Body>
                            <fid:AnswerPollRequest>
                                <fid:sessionID>{1}</fid:sessionID>
                                <fid:movementID>{2}</fid:movementID>
                                <fid:pollID>{3}</fid:pollID>", bravovan.Settings.CUSTOMER_AREA_NS, this.Session, MovementID, System.Security.SecurityElement.Escape(PollID));

            // A null QuestionsAnswersList throws here, and an empty one yields a request with no
            // questionsAnswers elements. Example: QuestionID 7, an empty AnswerLongValue,
            // AnswerStringValue "yes" and choices 3 and 5 give questionID 7, then one
            // answerStringValue, then two answerChoiceID elements.
            foreach (WSClient.Model.QuestionsAnswers item in QuestionsAnswersList)
            {
                // A null or empty answer value is left out entirely rather than sent as an empty
                // element. Text values pass through SecurityElement.Escape, which turns &, <, >,
                // quotes and apostrophes into entities.
                Elements += String.Format(
                    @"<fid:questionsAnswers>
                                    <fid:questionID>{0}</fid:questionID>
				                    {1}
				                    {2}", item.QuestionID.ToString(), (String.IsNullOrEmpty(item.AnswerLongValue) ? "" : "<fid:answerLongValue>" + System.Security.SecurityElement.Escape(item.AnswerLongValue) + "</fid:answerLongValue>"), (String.IsNullOrEmpty(item.AnswerStringValue) ? "" : "<fid:answerStringValue>" + System.Security.SecurityElement.Escape(item.AnswerStringValue) + "</fid:answerStringValue>"));

                foreach (Int32 itemInt in item.AnswerChoiceList)
                {
                    Elements += String.Format(
                    @"<fid:answerChoiceID>{0}</fid:answerChoiceID>", itemInt);
                }

                Elements += @"</fid:questionsAnswers>";
            }

            Elements += @"</fid:AnswerPollRequest>
                            </soapenv:Body>
                            </soapenv:Envelope>";

            return Elements;
        }

        protected override WSClient.CustomerArea.Response.AnswerPollRP HandleResonde(string responseString)
        {
            System.Xml.Linq.XDocument soap;
            // CheckCharacters = false stops the reader from rejecting characters that XML does not
            // allow.
            System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings()
            {
                CheckCharacters = false,
            };

            using (System.IO.StringReader stringReader = new System.IO.StringReader(responseString))
            {
                using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(stringReader, settings))
                {
                    soap = System.Xml.Linq.XDocument.Load(xmlReader);
                }
            }

            // Doubled braces are literal, so a namespace N gives "{N}", and ns + "answerCode"
            // becomes the expanded name {N}answerCode.
            String ns = String.Format("{{{0}}}", bravovan.Settings.CUSTOMER_AREA_NS);

            // The response element is matched by local name in any namespace, but answerCode must
            // sit in the customer-area namespace. First throws if there is no AnswerPollResponse
            // element, and a missing or non-numeric answerCode also makes this line throw.
            WSClient.CustomerArea.Response.AnswerPollRP answerPoll = soap.Descendants().Where(x => x.Name.LocalName == "AnswerPollResponse").Select(x =>
                new WSClient.CustomerArea.Response.AnswerPollRP()
                {
                    AnswerCode = int.Parse(x.Element(ns + "answerCode").Value)
                }
            ).First();

            return answerPoll;
        }
    }
}
