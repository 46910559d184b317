/*
 * Fetches the privacy notice from the call_AVIPRIVAC path under Settings.URLFElsaZa with no
 * credentials and an empty form body. It returns a PrivacyRP whose TextData holds the text and
 * whose Success is true when Status is "200".
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

using APIClient.CytaLio.Response;

namespace APIClient.CytaLio.Request
{
    public class PrivacyRQ : APIClient.Request<PrivacyRP>
    {
        protected override void Authorization(HttpClient client)
        {

        }

        protected override string RequestUri()
        {
            return Settings.URLFElsaZa + "/mx/CytaLio/app/public/call_AVIPRIVAC/";
        }

        protected override HttpContent Body()
        {
            // An empty form still sends the form-urlencoded content type, with a zero-length body.
            return new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
        }

        protected override PrivacyRP HandleResponse(string responseString)
        {
            try
            {
                var responseObj = JsonConvert.DeserializeObject<PrivacyRP>(responseString);
                responseObj.Success = (responseObj.Status == "200");
                return responseObj;
            }
            catch
            {
                return new PrivacyRP();
            }
        }
    }
}
