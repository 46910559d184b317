/*
 * Posts a card number to call_app_TRAVEL under Settings.URLFElsaZa with the Lideres API Basic
 * credentials, and reads the reply into TravelRP. TravelRP adds no fields of its own, so only the
 * base response data and the computed Success come back.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;

using APIClient.CytaLio.Response;

namespace APIClient.CytaLio.Request
{
    public class TravelRQ : APIClient.Request<TravelRP>
    {
        public string Card { get; set; }

        public TravelRQ()
        {
        }

        protected override void Authorization(HttpClient client)
        {
            var byteArray = Encoding.ASCII.GetBytes($"{Settings.LideresAPIUsername}:{Settings.LideresAPIPassword}");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
        }

        protected override HttpContent Body()
        {
            // Card is the only field, and a null card is sent as an empty value rather than
            // rejected.
            return new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("card", Card)
            });
        }

        protected override TravelRP HandleResponse(string responseString)
        {
            try
            {
                var responseObj = JsonConvert.DeserializeObject<TravelRP>(responseString);
                // Success holds only for the string Status "200", and malformed or "null" JSON
                // yields an empty TravelRP.
                responseObj.Success = (responseObj.Status == "200");
                return responseObj;
            }
            catch
            {
                return new TravelRP();
            }
        }

        /// <summary>
        /// The path is appended directly to Settings.URLFElsaZa with a leading slash.
        /// </summary>
        protected override string RequestUri()
        {
            return Settings.URLFElsaZa + "/mx/CytaLio/app/public/call_app_TRAVEL/";
        }
    }
}
