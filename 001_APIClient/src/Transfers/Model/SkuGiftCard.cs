/*
 * One catalog entry of SkuListRP.SkuGiftCard. Every field binds as a string, stock included.
 */
using Newtonsoft.Json;

namespace APIClient.Transfers.Model
{
    public class SkuGiftCard
    {
        /// <summary>
        /// The JSON key skuCode binds to the property named Sode, so code reading the SKU must use
        /// that name.
        /// </summary>
        [JsonProperty("skuCode")]
        public string Sode { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("logo")]
        public string Logo { get; set; }
        [JsonProperty("typeCard")]
        public string TypeCard { get; set; }
        [JsonProperty("brand")]
        public string Brand { get; set; }
        [JsonProperty("country")]
        public string Country { get; set; }
        [JsonProperty("terms")]
        public string Terms { get; set; }
        [JsonProperty("outstandingSKU")]
        public string OutstandingSKU { get; set; }
        /// <summary>
        /// Stock is a string, so callers parse it before any numeric comparison.
        /// </summary>
        [JsonProperty("stock")]
        public string Stock { get; set; }
    }
}
