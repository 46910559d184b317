/*
 * Response holding a list of PrizeCustomer entries with a bravovan Pagination. Both start null,
 * and the constructor passes true to bravovan.Response.
 */
using bravovan.Model;
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetPrizesByCustomerRP : bravovan.Response
    {
        public List<PrizeCustomer> PrizeList { get; set; }
        public Pagination Pagination { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// 
        public GetPrizesByCustomerRP() : base(true) { }
    }
}
