/*
 * Data classes for product billing targets in a period: a BillingTargetByProduct holds a
 * Pagination and a list of ProductBillingData entries.
 */
using bravovan.Model;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class BillingTargetByProduct
    {
        public string PeriodNumber { set; get; }

        public string PeriodCicle { set; get; }

        public int Kind { set; get; }

        public Pagination Pagination { set; get; }

        /// <summary>
        /// Both lists start empty rather than null, so a new object can be added to or looped over
        /// without a null check.
        /// </summary>
        public List<ProductBillingData> BillingData { set; get; } = new List<ProductBillingData>();
    }

    public class ProductBillingData
    {
        public string Sku { set; get; }

        public string ProductName { set; get; }

        public double BillingTarget { set; get; }

        public List<ProductBillingDetail> Products { set; get; } = new List<ProductBillingDetail>();
    }

    public class ProductBillingDetail
    {
        public string Sku { set; get; }

        public string ProductName { set; get; }
    }
}
