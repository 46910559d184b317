/*
 * Base class for customer-area requests: it targets the customer-area URL, treats "0" as success,
 * and re-sends once after logging in again when the answer reports a closed session.
 */
using System;
using bravovan;
using System.Threading.Tasks;
using WSClient.Services;


namespace bravovan.CustomerArea
{
    public abstract class CustomerAreaRQ<T> : bravovan.Request<T> where T : bravovan.Response, new()
    {
        public String Session { get; set; }

        public CustomerAreaRQ() : base()
        {
            
        }

        protected override String Url()
        {
            return Settings.CUSTOMER_AREA_URL;
        }

        protected override String SuccessCode()
        {
            return "0";
        }

        /// <summary>
        /// Declared with new, not override, so the retry runs only when Send is called through this
        /// type.
        /// </summary>
        public new async Task<T> Send()
        {
            T response = await base.Send();

            if (response.AnswerCode == 998 || response.AnswerCode == 50)//Session cerrada
            {
                // Clear, log in, reset Session, then resend once; a second failure is returned
                // unchanged.
                global::WSClient.TokenResource.Instance.ClearCustomerAreaToken();
                await LoginService.Instance.LoginCustomerArea();
                Session = await global::WSClient.TokenResource.Instance.CustomerArea();

                response = await base.Send();
            }
            return response;
        }

    }
}
