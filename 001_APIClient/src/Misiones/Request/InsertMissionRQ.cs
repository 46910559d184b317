using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace APIClient.Misiones.Request
{
    /// <summary>
    /// Submits evidence for one mission as a multipart upload of the user's fields plus a single
    /// file.
    /// </summary>
    public class InsertMissionRQ : APIClient.Request<APIClient.Response>
    {
        //Id usuario en el token de FNET
        public string IdUserFNET { get; set; }
        //Informacion de tarjeta en el token de FNET
        public string CardUserFNET { get; set; }
        //Documento de usuario en el token de FNET
        public string DocumentUserFNET { get; set; }
        //Categoria del usuario en el token de FNET
        public string CategoryCardFNET { get; set; }
        //Nombre de usuario en el token de FNET
        public string UserName { get; set; }
        //Id de la mision
        public string IdMission { get; set; }
        //Archivo de la mision
        public Stream FileStream { get; set; }
        //Nombre del archivo de la mision
        public string FileName { get; set; }
        //MediaType
        public string FileMediaType { get; set; }


        /// <summary>
        /// This uses the same credentials and URL as the mission list. Only the Service-Name value
        /// "insertMission" sends the call to a different operation.
        /// </summary>
        protected override void Authorization(HttpClient client)
        {
            var byteArray = Encoding.ASCII.GetBytes($"{Settings.ApiMissionsUserName}:{Settings.ApiMissionsPassword}");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
            client.DefaultRequestHeaders.Add("Service-Name", "insertMission");
        }

        protected override string RequestUri()
        {
            return Settings.ApiMissionsURL;
        }
        //Construccion del objeto
        protected override HttpContent Body()
        {
            var multiContent = new MultipartFormDataContent();
            // StringContent needs a non-null string, so every one of these properties must be set
            // before Body runs.
            multiContent.Add(new StringContent(IdUserFNET), "idUserFNET");
            multiContent.Add(new StringContent(CardUserFNET), "cardUserFNET");
            multiContent.Add(new StringContent(DocumentUserFNET), "documentUserFNET");
            multiContent.Add(new StringContent(CategoryCardFNET), "categoryCardFNET");
            multiContent.Add(new StringContent(UserName), "userName");
            multiContent.Add(new StringContent(IdMission), "idMission");

            // The stream is read from its current position when the request is sent. Rewind it
            // first if it has already been read, and keep it open until the call ends.
            var streamContent = new StreamContent(FileStream);
            // FileMediaType must be a valid media type such as "image/png". Parse throws on an
            // empty or malformed value.
            streamContent.Headers.ContentType = MediaTypeHeaderValue.Parse(FileMediaType);
            // The service reads the file under the part name "fileMission". FileName becomes the
            // part's filename.
            multiContent.Add(streamContent, "fileMission", FileName);

            return multiContent;
        }

        /// <summary>
        /// Success depends only on Status being "200". An unparseable body gives a bare Response
        /// with Success false.
        /// </summary>
        protected override APIClient.Response HandleResponse(string responseString)
        {
            try
            {
                var responseObj = JsonConvert.DeserializeObject<APIClient.Response>(responseString);
                responseObj.Success = (responseObj.Status == "200");
                return responseObj;
            }
            catch
            {
                return new APIClient.Response();
            }
        }
    }
}
