/*
 * Gift card reply: the inner status under "response" decides Success, and the card data comes
 * under "giftCard".
 */
using APIClient.Transfers.Model;
using Newtonsoft.Json;

namespace APIClient.Transfers.Response
{
    public class GetGiftCardRP : APIClient.Response
    {
        [JsonProperty("response")]
        public ResponseStatus Response { get; set; }
        [JsonProperty("giftCard")]
        public GiftCard GiftCard { get; set; }
    }
}
