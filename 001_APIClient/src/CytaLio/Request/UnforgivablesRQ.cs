/*
 * Posts a card and a period id to call_IMPERDONABLES under Settings.URLFElsaZa with the Lideres
 * API Basic credentials, and reads the unforgivables array from the reply into UnforgivablesRP.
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
    public class UnforgivablesRQ : APIClient.Request<UnforgivablesRP>
    {
        /// <summary>
        /// number of card
        /// </summary>
        public string Card { get; set; }

        /// <summary>
        /// Period of consult
        /// </summary>
        public string PeriodId { get; set; }

        public UnforgivablesRQ()
        {
        }

        protected override void Authorization(HttpClient client)
        {
            var byteArray = Encoding.ASCII.GetBytes($"{Settings.LideresAPIUsername}:{Settings.LideresAPIPassword}");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
        }

        protected override HttpContent Body()
        {
            // Both values go out as form-urlencoded pairs named card and periodoId, and null
            // properties become empty values.
            return new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("card", Card),
                new KeyValuePair<string, string>("periodoId", PeriodId),
            });
        }

        protected override UnforgivablesRP HandleResponse(string responseString)
        {
            // With no try/catch here, malformed JSON throws to the caller. A "null" reply
            // deserializes to null, so the next line throws NullReferenceException instead of
            // returning an empty response.
            var responseObj = JsonConvert.DeserializeObject<UnforgivablesRP>(responseString);
            responseObj.Success = (responseObj.Status == "200");
            return responseObj;
        }

        protected override string RequestUri()
        {
            return Settings.URLFElsaZa + "/mx/CytaLio/app/public/call_IMPERDONABLES/";
        }
    }
}
