/*
 * Holds the menu list from the reply; the property is named response so that it binds to the JSON
 * key of that name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace APIClient.CytaLio.Response
{
    /// <summary>
    /// Menu response
    /// </summary>
    public class MenuRP : APIClient.Response
    {
        public List<APIClient.Models.MenuItem> response { get; set; }
    }
}
