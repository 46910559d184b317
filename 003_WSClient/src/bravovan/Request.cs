using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace bravovan
{
    /// <summary>
    /// Base for one SOAP call: Body is posted to Url, the reply goes to HandleResonde, and the
    /// answer code is compared with SuccessCode.
    /// </summary>
    public abstract class Request<T> where T : Response, new()
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Answer code given, with its message, when the call or the reading of its reply fails.
        /// </summary>
        public const int CommunicationError = 666;

        protected abstract string Url();

        protected abstract string SuccessCode();

        protected abstract string Body();

        public Request()
        {
        }

        /// <summary>
        /// Reads only the answerCode element, in whatever namespace it stands.
        /// </summary>
        protected virtual T HandleResonde(string responseString)
        {
            XDocument xml = XDocument.Parse(responseString);
            return new T
            {
                AnswerCode = int.Parse(xml.Descendants().First(x => x.Name.LocalName == "answerCode").Value)
            };
        }

        /// <summary>
        /// A failure in the POST or in HandleResonde returns Success false with answer code 666
        /// and its message instead of throwing. A message set by the parser is kept; otherwise it
        /// comes from MessageDictionary for the answer code.
        /// </summary>
        public async Task<T> Send()
        {
            T response;
            try
            {
                var content = new StringContent(Body(), Encoding.UTF8, "text/xml");
                var answer = await client.PostAsync(Url(), content);
                response = HandleResonde(await answer.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return new T
                {
                    Success = false,
                    AnswerCode = CommunicationError,
                    Message = WSClient.MessageDictionary.Map[CommunicationError]
                };
            }
            response.Success = response.AnswerCode.ToString() == SuccessCode();
            if (string.IsNullOrEmpty(response.Message)
                && WSClient.MessageDictionary.Map.TryGetValue(response.AnswerCode, out string message))
            {
                response.Message = message;
            }
            return response;
        }
    }
}
