using Newtonsoft.Json;

namespace APIClient.CytaLio.Response
{
    /// <summary>
    /// Privacy response
    /// </summary>
    public class PrivacyRP : APIClient.Response
    {
        /// <summary>
        /// Gets or sets the text data.
        /// </summary>
        [JsonProperty("textData")]
        public string TextData;
    }
}
