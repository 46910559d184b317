/*
 * Uploads a self-evaluation record as multipart form data to record_autoevaluacion under
 * Settings.URLFElsaZa, using the Lideres API Basic credentials. Before sending, callers fill the
 * text properties and add images to the paired FileStream and FileName lists. Body turns each
 * property into a text part and each image into a JPEG part. The reply becomes a
 * RecordEvaluationRP whose Success is true when Status is "200".
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.IO;

using Newtonsoft.Json;
using APIClient.CytaLio.Response;

namespace APIClient.CytaLio.Request
{
    public class RecordEvaluationRQ : APIClient.Request<RecordEvaluationRP>
    {
        /// <summary>
        /// number of card
        /// </summary>
        public string Card { get; set; }

        /// <summary>
        /// Tipo de Evaluación 
        ///     1= Organigrama
        ///     2 = Capacitación
        ///     3 = Activación
        ///     4 = Eventos OPL
        ///     5 = Material Impreso POP
        ///     6 = Exhibición
        ///     7 = Operación
        ///     8 = Resultados
        /// </summary>
        public string CategoriaEvaluacion { get; set; }

        /// <summary>
        /// Period of consult
        /// </summary>
        public string PeriodId { get; set; }

        /// <summary>
        /// Month of period
        /// </summary>
        public string Mes { get; set; }

        /// <summary>
        /// Image list of Organigrama (Max 2)
        /// </summary>
        public List<Stream> FileStream { get; } = new List<Stream>();

        /// <summary>
        /// Image list of Organigrama (Max 2)
        /// </summary>
        public List<String> FileName { get; } =  new List<String>();

        /// <summary>
        /// Latitud of Map
        /// </summary>
        public string Latitude { get; set; }

        /// <summary>
        /// Longitude of Map
        /// </summary>
        public string Longitude { get; set; }

        protected override void Authorization(HttpClient client)
        {
            // Credentials are sent as "user:password", ASCII-encoded and Base64-encoded, in a
            // Basic Authorization header on the client's defaults.
            var byteArray = Encoding.ASCII.GetBytes($"{Settings.LideresAPIUsername}:{Settings.LideresAPIPassword}");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
        }

        protected override string RequestUri()
        {
            return Settings.URLFElsaZa + "/mx/CytaLio/app/public/record_autoevaluacion/";
        }

        protected override HttpContent Body()
        {
            var multiContent = new MultipartFormDataContent();


            // StringContent rejects null, so Card, CategoriaEvaluacion, PeriodId, Mes, Latitude
            // and Longitude must all be set, or Body throws ArgumentNullException.
            multiContent.Add(new StringContent(Card), "card");
            multiContent.Add(new StringContent(CategoriaEvaluacion), "categoria_evaluacion");
            multiContent.Add(new StringContent(PeriodId), "periodoId");
            multiContent.Add(new StringContent(Mes), "mes");
            multiContent.Add(new StringContent(Latitude), "latitude");
            multiContent.Add(new StringContent(Longitude), "longitude");

            // FileName is read at the same index as FileStream, so it needs at least as many
            // entries. A shorter list throws ArgumentOutOfRangeException, and extra names are
            // ignored. With no streams, the request carries only the text fields.
            for (var i = 0; i < FileStream.Count;i++)
            {
                var streamContent = new StreamContent(FileStream[i]);
                streamContent.Headers.ContentType = MediaTypeHeaderValue.Parse("image/jpeg");
                // Each image is labeled image/jpeg whatever its real format, and all of them share
                // the repeated field name file[], each with the name from the matching FileName
                // entry.
                multiContent.Add(streamContent, "file[]", FileName[i]);
            }
            
            return multiContent;
        }

        protected override RecordEvaluationRP HandleResponse(string responseString)
        {
            try
            {
                var responseObj = JsonConvert.DeserializeObject<RecordEvaluationRP>(responseString);
                responseObj.Success = (responseObj.Status == "200");
                return responseObj;
            }
            catch
            {
                return new RecordEvaluationRP();
            }
        }
    }
}
