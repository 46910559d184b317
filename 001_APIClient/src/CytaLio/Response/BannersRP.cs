using System.Collections.Generic;
using Newtonsoft.Json;
using APIClient.Models;

namespace APIClient.CytaLio.Response
{
    /// <summary>
    /// Banners response
    /// </summary>
    public class BannersRP : APIClient.Response
    {
        /// <summary>
        /// Gets or sets the object reponse
        /// </summary>
        [JsonProperty("response")]
        public List<GalleryBanner> GalleryBanners { get; set; }
    }
}
