/*
 * Fetches the warranty text from call_GARANTIA under Settings.URLFElsaZa with no credentials and
 * an empty form body, and the reply's textData fills WarrantyRP.TextData.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

using APIClient.CytaLio.Response;

namespace APIClient.CytaLio.Request
{
    public class WarrantyRQ : APIClient.Request<WarrantyRP>
    {
        public WarrantyRQ()
        {
        }

        protected override void Authorization(HttpClient client)
        {

        }

        protected override HttpContent Body()
        {
            return new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
        }

        protected override WarrantyRP HandleResponse(string responseString)
        {
            try
            {
                var responseObj = JsonConvert.DeserializeObject<WarrantyRP>(responseString);
                // Success requires the string Status "200". Malformed or "null" JSON is caught,
                // and an empty WarrantyRP with TextData null is returned.
                responseObj.Success = (responseObj.Status == "200");
                return responseObj;
            }
            catch
            {
                return new WarrantyRP();
            }
        }

        protected override string RequestUri()
        {
            return Settings.URLFElsaZa + "/mx/CytaLio/app/public/call_GARANTIA/";
        }
    }
}
