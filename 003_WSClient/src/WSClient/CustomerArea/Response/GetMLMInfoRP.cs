/*
 * Response holding a list of InferiorLevelCustomer entries with a bravovan Pagination. Both start
 * null, and the constructor only passes true to bravovan.Response.
 */
using bravovan.Model;
using System.Collections.Generic;

namespace WSClient.CustomerArea.Response
{
    public class GetMLMInfoRP :bravovan.Response
    {
        public List<WSClient.Model.InferiorLevelCustomer> InferiorLevelCustomers { get; set; }
        public bravovan.Model.Pagination Pagination { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>

        public GetMLMInfoRP() : base(true)
        {

        }
    }
}
