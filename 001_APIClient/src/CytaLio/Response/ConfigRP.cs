using Newtonsoft.Json;

namespace APIClient.CytaLio.Response
{
    /// <summary>
    /// Config response
    /// </summary>
    public class ConfigRP : APIClient.Response
    {
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        [JsonProperty("result")]
        public string Result;
    }
}
