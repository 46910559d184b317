/*
 * Folio and reference pair serialized as the JSON body of SendMailCardRQ; unset fields are written
 * as null.
 */
using Newtonsoft.Json;

namespace APIClient.Transfers.Model
{
    public class GiftReferene
    {
        public GiftReferene()
        {
        }
        [JsonProperty("folio")]
        public string Folio { get; set; }
        [JsonProperty("reference")]
        public string Reference { get; set; }
    }
}
