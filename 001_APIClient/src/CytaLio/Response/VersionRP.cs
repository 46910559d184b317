using System;
using Newtonsoft.Json;

namespace APIClient.CytaLio.Response
{
    /// <summary>
    /// Version response
    /// </summary>
    public class VersionRP : APIClient.Response
    {
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        [JsonProperty("result")]
        public string Result;
    }
}
