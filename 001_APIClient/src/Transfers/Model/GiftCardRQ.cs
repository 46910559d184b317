/*
 * JSON body that GetGiftCardRQ.Body serializes. Every field is a string, flags and amount
 * included. Unless the caller overrides them, the defaults are currency MXN, anonymous false, send
 * mail true and no attachment. Properties left unset without a default are written as JSON null.
 */
using Newtonsoft.Json;

namespace APIClient.Transfers.Model
{
    public class GiftCardRQ
    {
        [JsonProperty("programCode")]
        public string ProgramCode { get; set; }
        [JsonProperty("skuCode")]
        public string SkuCode { get; set; }
        [JsonProperty("amount")]
        public string Amount { get; set; }
        [JsonProperty("currencyCode")]
        public string CurrencyCode { get; set; } = "MXN";
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("lastname")]
        public string Lastname { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("anonymous")]
        public string Anonymous { get; set; } = "false";
        [JsonProperty("accountNumber")]
        public string AccountNumber { get; set; }
        [JsonProperty("withSendMail")]
        public string WithSendMail { get; set; } = "true";

        [JsonProperty("withAttach")]
        public string WithAttach { get; set; } = "false";

    }
}
