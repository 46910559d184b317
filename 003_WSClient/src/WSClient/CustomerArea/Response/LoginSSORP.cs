/*
 * Response carrying a bravovan.Model.Customer and a CustomerCampaign, both null until assigned.
 */
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class LoginSSORP : bravovan.Response
    {
        public bravovan.Model.Customer Customer { get; set; }
        public CustomerCampaign Campaign { get; set; }

        public LoginSSORP() : base(true) { }
    }
}
