/*
 * Inner status block of gift card replies. Code is a string, and the requests compare it with
 * "2000" to set Success.
 */
using Newtonsoft.Json;

namespace APIClient.Transfers.Model
{
    public class ResponseStatus
    {
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
