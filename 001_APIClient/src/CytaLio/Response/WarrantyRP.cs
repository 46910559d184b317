using Newtonsoft.Json;

namespace APIClient.CytaLio.Response
{
    /// <summary>
    /// Warranty response
    /// </summary>
    public class WarrantyRP : APIClient.Response
    {
        /// <summary>
        /// Gets or sets the text data.
        /// </summary>
        [JsonProperty("textData")]
        public string TextData;
    }
}
