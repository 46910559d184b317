/*
 * Missions reply: the JSON "result" array binds to MissionResult entries, next to the shared
 * Response fields.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using APIClient.Models;

namespace APIClient.Misiones.Response
{
    public  class ClientMissionsRP: APIClient.Response
    {
        [JsonProperty("result")]
        public List<MissionResult> MissionList { get; set; }
    }
}
