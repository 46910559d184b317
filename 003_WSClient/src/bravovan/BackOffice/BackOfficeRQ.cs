/*
 * Base class for back-office requests. It points each request at the back-office URL and treats
 * "0" as success. When a reply carries answer code 998, it clears the cached back-office token,
 * stores a fresh one in SessionID and sends once more.
 */
using System;
using System.Threading.Tasks;
using WSClient;

namespace bravovan.BackOffice
{
    public abstract class BackOfficeRQ<T> : bravovan.Request<T> where T : bravovan.Response, new()
    {
        public String SessionID { get; set; }

        public BackOfficeRQ() { }

        protected override String Url()
        {
            return Settings.BACK_OFFICE_URL;
        }

        protected override String SuccessCode()
        {
            return "0";
        }

        /// <summary>
        /// Hides the base Send rather than overriding it, so the retry runs only when the call goes
        /// through this type.
        /// </summary>
        public new async Task<T> Send()
        {
            T response = await base.Send();
            if (response.AnswerCode == 998)
            {
                TokenResource.Instance.ClearBackOfficeToken();
                SessionID = await TokenResource.Instance.BackOffice();
                response = await base.Send();
            }
            return response;
        }
    }
}
