/*
 * Template for POST calls. Subclasses supply authorization, URI, body and parsing, and Send runs
 * them in that order on the HttpClient that each instance creates. Any exception during the
 * exchange becomes a new T with Success false and a generic message. HandleResponse runs outside
 * the try, so any exception it throws reaches the caller.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace APIClient
{
    public abstract class Request<T> where T : Response, new()
    {
        private readonly HttpClient client;

        protected abstract void Authorization(HttpClient client);

        protected abstract string RequestUri();
        protected abstract HttpContent Body();
        protected abstract T HandleResponse(string responseString);
        public Request()
        {
            client = new HttpClient();
        }
        public async Task<T> Send()
        {
            string responseString = "";
            try
            {
                Authorization(client);
                // A non-success HTTP status does not throw here; its body text still goes to
                // HandleResponse.
                responseString = (await client.PostAsync(RequestUri(), Body())).Content.ReadAsStringAsync().Result;
            } catch (Exception)
            {
                T errResponse = new T
                {
                    Success = false,
                    Message = "Servicio no disponible"
                };
                return errResponse;
            }
            return HandleResponse(responseString);
        }
    }
    public class Response
    {
        /// <summary>
        /// Has no JsonProperty attribute. Subclass handlers overwrite it from their own status
        /// fields.
        /// </summary>
        public bool Success { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("code")]
        public int Code { get; set; }
        [JsonProperty("flag")]
        public int Flag { get; set; }
    }
}
