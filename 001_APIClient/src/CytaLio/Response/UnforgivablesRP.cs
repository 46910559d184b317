using System.Collections.Generic;
using Newtonsoft.Json;
using APIClient.Models;

namespace APIClient.CytaLio.Response
{
    /// <summary>
    /// Unforgivables response
    /// </summary>
    public class UnforgivablesRP : APIClient.Response
    {
        /// <summary>
        /// Gets or sets the unforgivables
        /// </summary>
        [JsonProperty("unforgivables")]
        public List<Unforgivable> Unforgivables { get; set; }
    }
}
