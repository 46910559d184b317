/*
 * Fetches the FAQ list from call_FAQ under Settings.URLFElsaZa with no credentials and an empty
 * form body, and the reply's qalist array fills QuestionsRP.QuestionList.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

using APIClient.CytaLio.Response;

namespace APIClient.CytaLio.Request
{
    public class QuestionsRQ : APIClient.Request<QuestionsRP>
    {
        protected override void Authorization(HttpClient client)
        {
        }

        protected override string RequestUri()
        {
            return Settings.URLFElsaZa + "/mx/CytaLio/app/public/call_FAQ/";
        }

        protected override HttpContent Body()
        {
            return new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
        }

        protected override QuestionsRP HandleResponse(string responseString)
        {
            try
            {
                var responseObj = JsonConvert.DeserializeObject<QuestionsRP>(responseString);
                // Success depends on the string Status being "200". Malformed or "null" JSON falls
                // to the catch and returns an empty QuestionsRP, whose QuestionList is then null.
                responseObj.Success = (responseObj.Status == "200");
                return responseObj;
            }
            catch
            {
                return new QuestionsRP();
            }
        }
    }
}
