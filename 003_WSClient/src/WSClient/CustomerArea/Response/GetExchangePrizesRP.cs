/*
 * Response holding ExchangePrize entries. Pagination has an internal setter, so only code in this
 * assembly can assign it.
 */
using System.Collections.Generic;

namespace WSClient.CustomerArea.Response
{
    public class GetExchangePrizesRP : bravovan.Response
    {
        public List<WSClient.Model.ExchangePrize> Prizes { get; set; }
        public bravovan.Model.Pagination Pagination { get; internal set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public GetExchangePrizesRP() : base(true) { }
    }
}
