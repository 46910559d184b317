/*
 * Asks the call_APP_CONFIG_VERS path under Settings.AppPortalURL for version data, using the app
 * portal Basic credentials and an empty text body. It returns a VersionRP whose Result carries the
 * reply's result field.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

using Newtonsoft.Json;
using APIClient.CytaLio.Response;

namespace APIClient.CytaLio.Request
{
    public class VersionRQ : APIClient.Request<VersionRP>
    {

        protected override void Authorization(HttpClient client)
        {
            var byteArray = Encoding.ASCII.GetBytes($"{Settings.AppPortalUsername}:{Settings.AppPortalPassword}");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
        }

        protected override HttpContent Body()
        {
            // An empty StringContent still carries a text/plain content type, with zero length.
            return new StringContent("");
        }

        protected override VersionRP HandleResponse(string responseString)
        {
            try
            {
                var responseObj = JsonConvert.DeserializeObject<VersionRP>(responseString);
                // Success requires the string Status "200", and parse failures return an empty
                // VersionRP.
                responseObj.Success = (responseObj.Status == "200");
                return responseObj;
            }
            catch
            {
                return new VersionRP();
            }
        }

        protected override string RequestUri()
        {
            return Settings.AppPortalURL + "/mx/CytaLio/app/public/call_APP_CONFIG_VERS/";
        }
    }
}
