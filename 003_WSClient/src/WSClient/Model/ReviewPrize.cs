/*
 * Review to write for a prize, identified by PrizeId, CatalogId and PrizeCode, with an Int32
 * StarRate.
 */
using System;

namespace WSClient.Model
{
    public class ReviewPrize
    {
        public Int64 PrizeId { get; set; }
        public Int64 CatalogId { get; set; }
        public string PrizeCode { get; set; }
        public string Review { get; set; }
        public Int32 StarRate { get; set; }
        public DateTime DateWriteReview { get; set; }
    }
}
