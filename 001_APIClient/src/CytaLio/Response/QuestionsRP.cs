using System.Collections.Generic;
using Newtonsoft.Json;
using APIClient.Models;

namespace APIClient.CytaLio.Response
{
    /// <summary>
    /// Questions response
    /// </summary>
    public class QuestionsRP : APIClient.Response
    {
        /// <summary>
        /// Gets or sets the question list
        /// </summary>
        [JsonProperty("qalist")]
        public List<QuestionObj> QuestionList { get; set; }
    }
}
