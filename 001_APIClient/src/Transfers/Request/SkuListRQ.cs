/*
 * Fetches the SKU catalog. It posts a JSON object holding only the gift card program code to
 * sku_list on the transfer host, using the gift card credentials, and sets Success when the inner
 * code is 2000.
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
    public class SkuListRQ : Request<Response.SkuListRP>
    {

        protected override void Authorization(HttpClient client)
        {
            var byteArray = Encoding.ASCII.GetBytes($"{Settings.ApiGiftCardUsername}:{Settings.ApiGiftCardPassword}");
            var header = new AuthenticationHeaderValue(
                       "Basic", Convert.ToBase64String(byteArray));
            client.DefaultRequestHeaders.Authorization = header;
        }

        protected override HttpContent Body()
        {
            // Built by string concatenation, so the program code is inserted unescaped and must
            // not contain quotes or backslashes. Code "P1" gives {"programCode":"P1"}, and a null
            // code gives empty quotes.
            return new StringContent("{\"programCode\":\"" + Settings.ApiGiftCardProgramCode + "\"}", Encoding.UTF8, "application/json");
        }

        protected override SkuListRP HandleResponse(string responseString)
        {
            try
            {
                var response = JsonConvert.DeserializeObject<SkuListRP>(responseString);
                // A missing response block gives false. A null result from an empty body throws
                // here and goes to the catch.
                response.Success = response?.Response?.Code == "2000";
                return response;
            }
            catch (Exception)
            {
                // The fallback has a null SkuGiftCard list, so callers check Success before
                // reading entries.
                SkuListRP errResponse = new SkuListRP
                {
                    Response = new ResponseStatus { Message = "No se ha podido completar tu solicitud, por favor intenta nuevamente" }
                };
                return errResponse;
            }
        }

        protected override string RequestUri()
        {
            return Settings.ApiTransferURL + "/api/V1/sku_list";
        }
    }
}
