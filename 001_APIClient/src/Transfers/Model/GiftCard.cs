/*
 * Gift card data bound from the "giftCard" key of GetGiftCardRP. Every field is a string except
 * Amount, which is a double.
 */
using Newtonsoft.Json;

namespace APIClient.Transfers.Model
{
    public class GiftCard
    {
        [JsonProperty("folio")]
        public string Folio { get; set; }
        [JsonProperty("reference")]
        public string Reference { get; set; }
        [JsonProperty("brand")]
        public string Brand { get; set; }
        /// <summary>
        /// A null or non-numeric amount makes deserialization throw. The request side, GiftCardRQ,
        /// sends the amount as a string.
        /// </summary>
        [JsonProperty("amount")]
        public double Amount { get; set; }
        [JsonProperty("currencyName")]
        public string CurrencyName { get; set; }
        [JsonProperty("currencyCode")]
        public string CurrencyCode { get; set; }
        [JsonProperty("logo")]
        public string Logo { get; set; }
        [JsonProperty("barcode")]
        public string Barcode { get; set; }
        [JsonProperty("qrcode")]
        public string QRcode { get; set; }
        [JsonProperty("terms")]
        public string Terms { get; set; }
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }
    }
}
