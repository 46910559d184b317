using APIClient.Transfers.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace APIClient.Transfers.Response
{
    /// <summary>
    /// SKU list reply: the inner status under "response" decides Success, and the catalog entries
    /// arrive under "skuGiftCard".
    /// </summary>
    public class SkuListRP : APIClient.Response
    {
        [JsonProperty("response")]
        public ResponseStatus Response { get; set; }
        [JsonProperty("skuGiftCard")]
        public List<SkuGiftCard> SkuGiftCard { get; set; }
    }
}
