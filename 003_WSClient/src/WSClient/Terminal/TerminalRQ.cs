/*
 * Base class for terminal service requests. It fixes the TERMINAL_URL endpoint and the success
 * code "0" and carries SessionID. It resends once with a fresh terminal session when a reply comes
 * back with answer code 998.
 */
using System;
using System.Threading.Tasks;

namespace WSClient.Terminal
{
    public abstract class TerminalRQ<T> : bravovan.Request<T> where T : bravovan.Response, new()
    {
        public string SessionID { get; set; }

        protected override string Url()
        {
            return bravovan.Settings.TERMINAL_URL;
        }

        protected override string SuccessCode()
        {
            return "0";
        }

        /// <summary>
        /// Execute request and get response
        /// </summary>
        /// <returns></returns>
        public new async Task<T> Send()
        {
            // Only one retry is made, and a second 998 is returned as it is. Because new hides
            // Send rather than overriding it, a call through a bravovan.Request reference skips
            // this retry.
            var response = await base.Send();

            if(response.AnswerCode == 998)
            {
                TokenResource.Instance.ClearTerminalToken();
                SessionID = await TokenResource.Instance.Terminal();
                response = await base.Send();
            }

            return response;
        }
    }
}
