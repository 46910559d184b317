/*
 * Result of the Alianzas LoginWS call: the session token, terms and privacy texts and their URLs,
 * filled in by LoginWSRQ.
 */
using bravovan;
using WSClient.Model.Alianzas;

namespace WSClient.Alianzas.response
{
    public class LoginWSRP : Response
    {
        public string Token { get; set; }
        public string TerminosyCondiciones { get; set; }
        public string AvisoPrivacidad { get; set; }
        public string UrlTerminos { get; set; }
        public string UrlPrivacidad { get; set; }

        public LoginWSRP() : base(true)
        {
        }
    }
}
