using Newtonsoft.Json;

namespace APIClient.Transfers.Response
{
    /// <summary>
    /// Transfer reply that adds a reference and an authorization code; Success comes from the
    /// inherited Status.
    /// </summary>
    public class MakeTransferRP : APIClient.Response
    {
        [JsonProperty("reference")]
        public string Reference { get; set; }
        [JsonProperty("authorizationCode")]
        public string AuthorizationCode { get; set; }
    }
}
