using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ElsaZa.Rest
{
    public class HttpHelper<T>
    {
        public HttpHelper()
        {
        }

        /// <summary>
        /// Requests the address itself, throws on a non-success status and deserializes the body as
        /// T.
        /// </summary>
        public async Task<T> GetRestServiceDataAsync(string serviceAddress)
        {
            var client = new HttpClient
            {
                BaseAddress = new Uri(serviceAddress),
            };

            var uri = client.BaseAddress;
            var response = await client.GetAsync(uri);
            response.EnsureSuccessStatusCode();

            var content = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<T>(content);
        }

        /// <summary>
        /// Sends each request entry as a query parameter along with the Service-Name and
        /// Platform-Consumer headers.
        /// </summary>
        public async Task<T> GetRestServiceDataAsync(string serviceAddress, string serviceName, Dictionary<string, string> request)
        {
            var client = new HttpClient();

            //Hacer un query string con la request recibida
            UriBuilder builder = new UriBuilder(serviceAddress);
            // Keys and values are joined without escaping. Aggregate with no seed throws
            // InvalidOperationException when request is empty.
            builder.Query = request.Select(x => $"{x.Key}={x.Value}")
                                   .Aggregate((s1, s2) => s1 + "&" + s2);



            //Configurar los encabezados de la cuenta
            //El header Authorization en Basic y las credenciales codificadas en Base64.
            byte[] credentialsByteArray = Encoding.ASCII.GetBytes("YOUR_USERNAME:YOUR_PASSWORD");

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(credentialsByteArray));
            client.DefaultRequestHeaders.Add("Service-Name", serviceName);
            client.DefaultRequestHeaders.Add("Platform-Consumer", "2");

            // Invocar el servicio
            var response = await client.GetAsync(builder.Uri);
            response.EnsureSuccessStatusCode();

            // Recibir la respuesta y parsearla usando Json.Net
            var content = await response.Content.ReadAsStringAsync();
            // Only a success response body reaches this point to be deserialized as T.
            return JsonConvert.DeserializeObject<T>(content);
        }
    }
}
