/*
 * Requests the app configuration from the call_APP_CONFIG path under Settings.AppPortalURL,
 * authenticating with the app portal credentials and sending an empty body, and turns the JSON
 * reply into a ConfigRP whose Success reflects its string Status.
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
    /// <summary>
    /// Fetches the app configuration from a fixed absolute URL rather than from
    /// Settings.URLFElsaZa.
    /// </summary>
    public class ConfigRQ : APIClient.Request<ConfigRP>
    {
        public ConfigRQ()
        {
        }

        protected override void Authorization(HttpClient client)
        {
            // Basic auth joins user name and password with a colon, then ASCII-encodes and
            // Base64-encodes them; assigning to DefaultRequestHeaders replaces any earlier
            // Authorization value on that client.
            var byteArray = Encoding.ASCII.GetBytes($"{Settings.AppPortalUsername}:{Settings.AppPortalPassword}");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
        }

        protected override HttpContent Body()
        {
            return new StringContent("");
        }

        protected override ConfigRP HandleResponse(string responseString)
        {
            try
            {
                var responseObj = JsonConvert.DeserializeObject<ConfigRP>(responseString);
                // Status is compared as the string "200", unlike the requests that check a numeric
                // Code; any parse failure returns an empty ConfigRP.
                responseObj.Success = (responseObj.Status == "200");
                return responseObj;
            }
            catch
            {
                return new ConfigRP();
            }
        }

        protected override string RequestUri()
        {
            return Settings.AppPortalURL + "/mx/CytaLio/app/public/call_APP_CONFIG/";
        }
    }
}
