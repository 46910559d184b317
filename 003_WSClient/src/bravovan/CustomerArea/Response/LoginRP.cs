/*
 * Pairs a Customer with a CustomerCampaign on top of the inherited Response members, and
 * constructs the base with true.
 */
using bravovan.Model;
using WSClient.Model;

namespace bravovan.CustomerArea.Response
{
    public class LoginRP : bravovan.Response
    {
        public Customer Customer { get; set; }
        public CustomerCampaign Campaign { get; set; }
        public LoginRP() : base(true)
        {
        }
    }
}
