/*
 * Lists a user's missions by posting user, card, document, category, date range and status filters
 * as a form to Settings.ApiMissionsURL with the missions API Basic credentials. InsertMissionRQ
 * posts to the same URL, so the Service-Name header is what sets the two calls apart. The reply is
 * read into ClientMissionsRP, whose Success is true when Status is "200".
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

using Newtonsoft.Json;

using APIClient.Misiones.Response;

namespace APIClient.Misiones.Request
{
    public class ClientMissionsRQ : APIClient.Request<ClientMissionsRP>
    {
        //Id usuario en el token de FNET
        public string IdUserFNET { get; set; }
        //Informacion de tarjeta en el token de FNET
        public string CardUserFNET { get; set; }
        //Documento de usuario en el token de FNET
        public string DocumentUserFNET { get; set; }
        //Categoria de las misiones
        public string Category { get; set; }
        //Fecha de inicio para filtrar
        public string StartDate { get; set; }
        //Fecha de termino para filtrar
        public string EndDate { get; set; }
        //Estatus de las misiones (1, 0)
        public string StatusMission { get; set; }

        protected override void Authorization(HttpClient client)
        {
            var byteArray = Encoding.ASCII.GetBytes($"{Settings.ApiMissionsUserName}:{Settings.ApiMissionsPassword}");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
            // DefaultRequestHeaders.Add appends, so a client that already carries Service-Name
            // gains a second value rather than a replacement, unlike the Authorization assignment
            // above.
            client.DefaultRequestHeaders.Add("Service-Name", "clientMissions");
        }

        protected override string RequestUri()
        {
            return Settings.ApiMissionsURL;
        }

        protected override HttpContent Body()
        {
            // All seven filters are always sent, and any left null goes out as an empty value, so
            // unused filters are never left out of the form.
            return new FormUrlEncodedContent(new[] {
                new KeyValuePair<string,string>("idUserFNET", IdUserFNET),
                new KeyValuePair<string, string>("cardUserFNET", CardUserFNET),
                new KeyValuePair<string,string>("documentUserFNET", DocumentUserFNET),
                new KeyValuePair<string,string>("category", Category),
                new KeyValuePair<string,string>("startDate", StartDate),
                new KeyValuePair<string,string>("endDate", EndDate),
                new KeyValuePair<string,string>("statusMission", StatusMission)
            });
        }

        protected override ClientMissionsRP HandleResponse(string responseString)
        {
            try
            {
                var responseObj = JsonConvert.DeserializeObject<ClientMissionsRP>(responseString);
                // Parse failures and "null" replies are caught and return an empty
                // ClientMissionsRP.
                responseObj.Success = (responseObj.Status == "200");
                return responseObj;
            }
            catch
            {
                return new ClientMissionsRP();
            }
        }
    }
}
