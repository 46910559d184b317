/*
 * Posts a gallery id as a form field to the call_GALERIAS path under Settings.URLFElsaZa without
 * credentials, and turns the JSON reply into a BannersRP whose Success is true only when its
 * numeric Code equals 200.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

using APIClient.CytaLio.Response;

namespace APIClient.CytaLio.Request
{
    public class BannersRQ : APIClient.Request<BannersRP>
    {
        public BannersRQ()
        {
        }

        public string GalleryId { get; set; }

        protected override void Authorization(HttpClient client)
        {
        }

        protected override string RequestUri()
        {
            return Settings.URLFElsaZa + "/mx/CytaLio/app/public/call_GALERIAS/";
        }

        protected override HttpContent Body()
        {
            // The single galeria_id field comes from GalleryId, and a null id is encoded as an
            // empty value.
            return new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("galeria_id", GalleryId),
            });
        }

        protected override BannersRP HandleResponse(string responseString)
        {
            // Malformed JSON, or a "null" reply that deserializes to null, lands in the catch and
            // yields an empty BannersRP instead of an exception.
            try
            {
                var responseObj = JsonConvert.DeserializeObject<BannersRP>(responseString);
                responseObj.Success = (responseObj.Code == 200);
                return responseObj;
            }
            catch
            {
                return new BannersRP();
            }
        }
    }
}
