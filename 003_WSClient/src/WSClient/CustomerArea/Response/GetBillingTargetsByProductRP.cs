/*
 * Response pairing one BillingTargetByProduct with a Pagination, both null until assigned. The
 * constructor only passes true to bravovan.Response.
 */
using bravovan.Model;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetBillingTargetsByProductRP : bravovan.Response
    {
        public BillingTargetByProduct BillingTargetByProduct { get; set; }
        public Pagination Pagination { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// 
        public GetBillingTargetsByProductRP() : base(true) {

        }
    }
}
