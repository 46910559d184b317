namespace bravovan.Model
{
    /// <summary>
    /// What the customer allows their data to be used for.
    /// </summary>
    public class CustomerLoginPrivacy
    {
        public bool UsedByGral { get; set; }
        public bool UsedByOthers { get; set; }
        public bool UsedForPromotions { get; set; }
        public bool UsedForStatistics { get; set; }
    }
}
