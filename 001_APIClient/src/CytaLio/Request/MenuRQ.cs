/*
 * Fetches menu items from the call_CMS_Consumos path under Settings.AppPortalURL with no
 * credentials, and reads the reply into MenuRP. Every form field is a constant, so the request
 * takes no input.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

using APIClient.CytaLio.Response;

namespace APIClient.CytaLio.Request
{
    public class MenuRQ : APIClient.Request<MenuRP>
    {
        public MenuRQ()
        {
        }

        protected override void Authorization(HttpClient client)
        {
        }

        protected override HttpContent Body()
        {
            // Section, platform, parent, category, gallery and type are all hard-coded, so
            // returning a different menu means editing these values here.
            return new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("section", "MENUS"),
                new KeyValuePair<string, string>("MENU_platform", "2"),
                new KeyValuePair<string, string>("MENU_parentId", "0"),
                new KeyValuePair<string, string>("MENU_category", "0"),
                new KeyValuePair<string, string>("galeria_id", "11"),
                new KeyValuePair<string, string>("MENU_type", "9")
            });
        }

        protected override MenuRP HandleResponse(string responseString)
        {
            try
            {
                var responseObj = JsonConvert.DeserializeObject<MenuRP>(responseString);
                // Success is true only for numeric Code 200, and a parse failure or "null" reply
                // returns an empty MenuRP whose list is null.
                responseObj.Success = (responseObj.Code == 200);
                return responseObj;
            }
            catch
            {
                return new MenuRP();
            }
        }

        protected override string RequestUri()
        {
            return Settings.AppPortalURL + "/mx/CytaLio/app/public/call_CMS_Consumos/";
        }
    }
}
