/*
 * Adds a single Customer to the inherited Response members and constructs the base with true.
 */
using bravovan.Model;
using WSClient.Model;

namespace bravovan.CustomerArea.Response
{
    public class ModifyCustomerRP : bravovan.Response
    {
        public Customer Customer { get; set; }
        public ModifyCustomerRP() : base(true)
        {
        }
    }
}
