namespace bravovan.Model
{
    /// <summary>
    /// A billing target of the customer for the period and how far it has been reached.
    /// </summary>
    public class BillingData
    {
        public int Kind { get; set; }
        public double BillingTarget { get; set; }
        public double AdvancePercentPeriod { get; set; }
        public double TotalMoneyInPeriod { get; set; }
    }
}
