/*
 * Prize as offered to a customer, with prices in points and money, stock limits, shipping costs,
 * currency, rating and images. It also holds nested flags, extra images and an optional promotion.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class PrizeCustomer
    {
        public Int64 Id { get; set; }
        public string Name { get; set; }
        public string Brand { get; set; }
        public string Description { get; set; }
        public double Points { get; set; }
        public double MoneyValue { get; set; }
        public Int32 Stock { get; set; }
        public Int32 MaxToExchange { get; set; }
        public string PrizeCode { get; set; }
        public PrizeCategory Category { get; set; }
        public CustomerPrizeFlag Flags { get; set; }
        public string PathImage { get; set; }
        public string PathImageAbsolute { get; set; }
        public DateTime IssueDate { get; set; }
        /// <summary>
        /// ForeignId is a Double here, while Shop keeps its ForeignId as an Int64.
        /// </summary>
        public Double ForeignId { get; set; }
        public Int64 IdCatalog { get; set; }
        public Double MinimunPointsEP { get; set; }
        public Double ShippingCostLocal { get; set; }
        public Double ShippingCostForeign { get; set; }
        public Double SuggestedRetailPrice { get; set; }
        public Int64 CurrencyId { get; set; }
        public string CurrencySymbol { get; set; }
        public Double AvgQualification { get; set; }

        public string TermsAndConditions { get; set; }
        /// <summary>
        /// OtherImages starts as an empty list, so it can be iterated on a fresh object. Category,
        /// Flags and Promotion start null.
        /// </summary>
        public List<OtherImage> OtherImages { get; set; } = new List<OtherImage>();
        public PrizePromotion Promotion { get; set; }

    }

    public class CustomerPrizeFlag
    {
        public bool Enabled { get; set; }
        public bool MixedPayment { get; set; }
        public bool OnlyMoneyToPay { get; set; }
        public bool OutstandingPrize { get; set; }
    }

    /// <summary>
    /// Each OtherImage keeps its own Order plus a relative and an absolute path, mirroring
    /// PathImage and PathImageAbsolute on the prize.
    /// </summary>
    public class OtherImage
    {
        public int Order { get; set; }
        public string PathImage { get; set; }
        public string PathImageAbsolute { get; set; }
    }

    /// <summary>
    /// Kind and PromotionValue are stored as raw numbers, and this class does not interpret them.
    /// </summary>
    public class PrizePromotion
    {
        public Int64 Id { get; set; }
        public Int64 Kind { get; set; }
        public Double PromotionValue { get; set; }
    }
}
