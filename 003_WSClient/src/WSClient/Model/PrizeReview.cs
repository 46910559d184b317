/*
 * Review of a prize with an Int16 Qualification and an OwnReview flag. DateReviewComplete is
 * DateTime.MinValue if it is never set.
 */
using System;

namespace WSClient.Model
{
    public class PrizeReview
    {
        public Int64 Id { get; set; }
        public DateTime DateReviewComplete { get; set; }
        public Int64 PrizeId { get; set; }
        public string Review { get; set; }
        public Int16 Qualification { get; set; }
        public bool OwnReview { get; set; }
    }
}
