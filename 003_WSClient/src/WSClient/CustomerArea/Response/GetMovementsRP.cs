/*
 * Response holding point totals and a list of MovementContainer entries. Billing figures nest
 * downward: GeneralBillingData holds AdvancePercents entries, each with a CalculationType, and
 * each of those holds a BillingDataByProduct with its own ProductTarget.
 */
using bravovan.Model;
using System.Collections.Generic;

namespace WSClient.CustomerArea.Response
{
    public class GetMovementsRP : bravovan.Response
    {
        public GeneralBillingData GeneralBillingData { get; set; }
        public double TotalPointsChargedByProducts { get; set; }
        public double TotalPointsRedeemed { get; set; }
        public double TotalPointsDeprecated { get; set; }
        /// <summary>
        /// Movements starts as an empty list, so a fresh object can be iterated at once. Every
        /// other reference in this file starts null.
        /// </summary>
        public List<WSClient.Model.MovementContainer> Movements { get; set; } = new List<Model.MovementContainer>();
        public Pagination Pagination { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public GetMovementsRP() : base(true) { }
    }

    public class GeneralBillingData
    {
        public double TotalBilling { get; set; }
        public double TotalProductsAmount { get; set; }
        public double TotalChargedPoints { get; set; }
        public List<AdvancePercents> AdvancePercentList { get; set; }
    }

    public class AdvancePercents
    {
        public int CalculationType { get; set; }
        public double AdvancePercent { get; set; }
        public BillingDataByProduct BillingDataByProduct { get; set; }
    }

    /// <summary>
    /// Sku and AmountProductInPeriod appear both here and on the nested ProductTarget, so the two
    /// levels can carry different values.
    /// </summary>
    public class BillingDataByProduct
    {
        public string Sku { get; set; }
        public double BillingTarget { get; set; }
        public double AdvancePercentPeriod { get; set; }
        public double AmountProductInPeriod { get; set; }
        public ProductTarget ProductTarget { get; set; }
    }

    public class ProductTarget
    {
        public string Sku { get; set; }
        public double AmountProductInPeriod { get; set; }
    }
}
