using APIClient.Transfers.Model;
using Newtonsoft.Json;

namespace APIClient.Transfers.Response
{
    /// <summary>
    /// Mail reply that carries only the inner status block, which sets Success.
    /// </summary>
    public class SendMailCardRP : APIClient.Response
    {
        [JsonProperty("response")]
        public ResponseStatus Response { get; set; }
    }
}
