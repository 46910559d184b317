/*
 * Sends a transfer as a form-encoded POST to the make-transfer path on the transfer host, with the
 * transfer username and password. Callers set the public fields before Send, and the program code
 * is read from Settings. Success is true when the top-level status string equals SUCCESS, while
 * the gift card requests check an inner code.
 */
using APIClient.Transfers.Response;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace APIClient.Transfers.Request
{
    public class MakeTransferRQ : Request<MakeTransferRP>
    {
        public string SkuCode { get; set; }
        public string Amount { get; set; }
        public string TypeCredit { get; set; }
        public string BankReference { get; set; }
        public string DateTransfer { get; set; }
        public string NameClient { get; set; }
        public string LastnameClient { get; set; }
        public string EmailClient { get; set; }
        public string AccountNumber { get; set; }
        public string NumberPhone { get; set; }
        /// <summary>
        /// Sent as the text "True" or "False", with a capital letter, via bool.ToString.
        /// </summary>
        public bool SendMail { get; set; }
        protected override void Authorization(HttpClient client)
        {
            // These are the transfer credentials, not the gift card ones that the other requests
            // in this folder use.
            var byteArray = Encoding.ASCII.GetBytes($"{Settings.ApiTransferUsername}:{Settings.ApiTransferPassword}");
            var header = new AuthenticationHeaderValue(
                       "Basic", Convert.ToBase64String(byteArray));
            client.DefaultRequestHeaders.Authorization = header;
        }

        protected override string RequestUri()
        {
            // Hyphenated path, unlike the underscored gift card paths on the same host.
            return Settings.ApiTransferURL + "/api/V1/make-transfer";
        }

        protected override HttpContent Body()
        {
            // Fields are sent in this order. Any string field left null is encoded as an empty
            // value, such as "amount=", because FormUrlEncodedContent writes null as an empty
            // string.
            return new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("programCode", Settings.ApiTransferProgramCode),
                        new KeyValuePair<string, string>("skuCode", SkuCode),
                        new KeyValuePair<string, string>("amount", Amount),
                        new KeyValuePair<string, string>("typeCredit", TypeCredit),
                        new KeyValuePair<string, string>("bankReference", BankReference),
                        new KeyValuePair<string, string>("dateTransfer", DateTransfer),
                        new KeyValuePair<string, string>("nameClient", NameClient),
                        new KeyValuePair<string, string>("lastnameClient", LastnameClient),
                        new KeyValuePair<string, string>("emailClient", EmailClient),
                        new KeyValuePair<string, string>("accountNumber", AccountNumber),
                        new KeyValuePair<string, string>("numberPhone", NumberPhone),
                        new KeyValuePair<string, string>("sendMail", SendMail.ToString()),
                    });
        }

        protected override MakeTransferRP HandleResponse(string responseString)
        {
            try
            {
                MakeTransferRP response = JsonConvert.DeserializeObject<MakeTransferRP>(responseString);
                // The comparison is case-sensitive, so "success" or a null status gives false. A
                // null deserialized result throws here and falls into the catch.
                response.Success = response.Status == "SUCCESS";
                return response;
            }
            catch (Exception)
            {
                // MakeTransferRP has no inner status block, so the fallback message goes in the
                // top-level Message; Success stays false.
                MakeTransferRP errResponse = new MakeTransferRP
                {
                    Message = "No se ha podido completar tu solicitud, por favor intenta nuevamente"
                };
                return errResponse;
            }
        }
    }
}
