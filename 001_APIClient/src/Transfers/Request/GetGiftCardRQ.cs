/*
 * Posts the GiftCard object as JSON to the get_gift_card path on the transfer host, with Basic
 * credentials from the gift card settings. Success is set when the inner response code is 2000.
 */
using APIClient.Transfers.Model;
using APIClient.Transfers.Response;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace APIClient.Transfers.Request
{
    public class GetGiftCardRQ : Request<GetGiftCardRP>
    {
        public GiftCardRQ GiftCard { get; set; }
        protected override void Authorization(HttpClient client)
        {
            // User and password are joined with a colon and Base64-encoded: user "a" and password
            // "b" give "YTpi". ASCII encoding turns non-ASCII characters into '?'.
            var byteArray = Encoding.ASCII.GetBytes($"{Settings.ApiGiftCardUsername}:{Settings.ApiGiftCardPassword}");
            var header = new AuthenticationHeaderValue(
                       "Basic", Convert.ToBase64String(byteArray));
            client.DefaultRequestHeaders.Authorization = header;
        }

        protected override HttpContent Body()
        {
            return new StringContent(JsonConvert.SerializeObject(GiftCard), Encoding.UTF8, "application/json");
        }

        protected override GetGiftCardRP HandleResponse(string responseString)
        {
            try
            {
                var response = JsonConvert.DeserializeObject<GetGiftCardRP>(responseString);
                // The null-conditionals cover a missing response block. An empty body deserializes
                // to null, which throws on this assignment and lands in the catch.
                response.Success = response?.Response?.Code == "2000";
                return response;
            }
            catch (Exception)
            {
                // The fallback leaves Success false and puts the message in Response.Message, not
                // in the top-level Message.
                GetGiftCardRP errResponse = new GetGiftCardRP
                {
                    Response = new ResponseStatus { Message = "No se ha podido completar tu solicitud, por favor intenta nuevamente" }
                };
                return errResponse;
            }
        }

        protected override string RequestUri()
        {
            // The host comes from ApiTransferURL, while the credentials come from the gift card
            // settings.
            return Settings.ApiTransferURL + "/api/V1/get_gift_card";
        }
    }
}
