using Newtonsoft.Json;

namespace APIClient.CytaLio.Response
{
    /// <summary>
    /// Record Evaluation response
    /// </summary>
    public class RecordEvaluationRP : APIClient.Response
    {
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        [JsonProperty("result")]
        public string Result { get; set; }
    }
}
