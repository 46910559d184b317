/*
 * Travel authentication reply; UrlRedirect stays null when the service omits it.
 */
namespace WSClient.Travel.Response
{
    public class AuthCustomerRP : bravovan.Response
    {
        public string UrlRedirect { get; set; }

        public AuthCustomerRP() : base(true) { }
    }
}
