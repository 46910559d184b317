/*
 * Response holding a list of PrizeReview entries, null until assigned, with no pagination. The
 * constructor passes true to the base.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetPrizesReviewsRP : bravovan.Response
    {
        public List<PrizeReview> PrizesReviews { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// 
        public GetPrizesReviewsRP() : base(true) { }
    }
}
