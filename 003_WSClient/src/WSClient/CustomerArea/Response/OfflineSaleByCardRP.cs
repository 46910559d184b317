/*
 * Response carrying two point values as doubles and PointsChargedCount as an int. The constructor
 * passes true to the base.
 */
namespace WSClient.CustomerArea.Response
{
    public class OfflineSaleByCardRP:bravovan.Response
    {
        public double Customer_PointsCharged { get; set; }
        public int PointsChargedCount { get; set; }
        public double Movement_ChargedPoints { get; set; }

        public OfflineSaleByCardRP() : base(true) { }
    }
}
