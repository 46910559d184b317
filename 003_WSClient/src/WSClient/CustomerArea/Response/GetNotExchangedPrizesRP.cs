/*
 * Response shaped like GetExchangePrizesRP: an ExchangePrize list and a Pagination that only this
 * assembly can set.
 */
using System.Collections.Generic;

namespace WSClient.CustomerArea.Response
{
    public class GetNotExchangedPrizesRP : bravovan.Response
    {
        public List<WSClient.Model.ExchangePrize> Prizes { get; set; }
        public bravovan.Model.Pagination Pagination { get; internal set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public GetNotExchangedPrizesRP() : base(true) { }
    }
}
