/*
 * Posts the GiftReferene folio and reference as JSON to the sendMail_card path on the transfer
 * host, using the gift card Basic credentials. Success is set when the inner response code is
 * 2000.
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
    public class SendMailCardRQ : Request<SendMailCardRP>
    {
        public GiftReferene Referene { get; set; }
        protected override void Authorization(HttpClient client)
        {
            // Same Base64 scheme as GetGiftCardRQ: "user:password" in ASCII, sent as a Basic
            // header.
            var byteArray = Encoding.ASCII.GetBytes($"{Settings.ApiGiftCardUsername}:{Settings.ApiGiftCardPassword}");
            var header = new AuthenticationHeaderValue(
                       "Basic", Convert.ToBase64String(byteArray));
            client.DefaultRequestHeaders.Authorization = header;
        }

        protected override HttpContent Body()
        {
            // If Referene is null, the body is the JSON text null.
            return new StringContent(JsonConvert.SerializeObject(Referene), Encoding.UTF8, "application/json");
        }

        protected override SendMailCardRP HandleResponse(string responseString)
        {
            try
            {
                var response = JsonConvert.DeserializeObject<SendMailCardRP>(responseString);
                // A missing response block gives false here. A null deserialized result, as from
                // an empty body, throws on the assignment and lands in the catch.
                response.Success = response?.Response?.Code == "2000";
                return response;
            }
            catch (Exception)
            {
                // The fallback keeps Success false and puts the message inside the inner status
                // block.
                SendMailCardRP errResponse = new SendMailCardRP
                {
                    Response = new ResponseStatus{ Message = "No se ha podido completar tu solicitud, por favor intenta nuevamente"}
                };
                return errResponse;
            }
        }

        protected override string RequestUri()
        {
            return Settings.ApiTransferURL + "/api/V1/sendMail_card";
        }
    }
}
