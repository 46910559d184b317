/*
 * Response carrying the Customer returned by a get-customer call, built with base(true).
 */
using bravovan;
using bravovan.Model;
namespace bravovan.CustomerArea.Response
{
    public class GetCustomerRP : bravovan.Response
    {
        public Customer Customer { get; set; }

        public GetCustomerRP() : base(true)
        {
        }
    }
}
