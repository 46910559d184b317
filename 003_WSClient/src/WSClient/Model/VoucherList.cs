/*
 * Voucher with a code, a title and an optional expiration date, holding a list of PrizeCatalog
 * entries that each wrap one Prize. Prize, Category and Flag are nested inside VoucherList and are
 * separate from Model.PrizeCategory and the Flag class in Operator.cs.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class VoucherList
    {
        public Int64 Id { get; set; }
        public string VoucherCode { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// ExpirationDate is nullable, so a voucher may have no expiry.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }
        public List<PrizeCatalog> PrizeCatalogList { get; set; }

        public class PrizeCatalog
        {
            public Prize Prize { get; set; }
        }

        public class Prize
        {
            public Int64 Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public double Points { get; set; }
            public double MoneyValue { get; set; }
            public Int32 Stock { get; set; }
            public Int32 MaxToExchange { get; set; }
            public string PrizeCode { get; set; }
            /// <summary>
            /// Inside VoucherList the names Category and Flag resolve to the nested classes, so
            /// Flags here is VoucherList.Flag, not WSClient.Model.Flag.
            /// </summary>
            public Category Category { get; set; }
            public Flag Flags { get; set; }
            public string PathImage { get; set; }
            public string PathImageAbsolute { get; set; }
            public DateTime IssueDate { get; set; }
            public Double ForeignId { get; set; }
            public Int64 IdCatalog { get; set; }
            public Double MinimunPointsEP { get; set; }
            public Double ShippingCostLocal { get; set; }
            public Double ShippingCostForeign { get; set; }
        }

        /// <summary>
        /// This Category has no Flags member, unlike PrizeCategory.
        /// </summary>
        public class Category
        {
            public long Id { get; set; }
            public string Description { get; set; }
            public long IdFather { get; set; }
            public int Order { get; set; }
            public string ImageFile { get; set; }
        }

        /// <summary>
        /// This Flag adds Seasonal and spells Mixedpayment with a lowercase p, unlike
        /// CustomerPrizeFlag.MixedPayment, so code that maps one to the other must use the exact
        /// names.
        /// </summary>
        public class Flag
        {
            public bool Enabled { get; set; }
            public bool Mixedpayment { get; set; }
            public bool OnlyMoneyToPay { get; set; }
            public bool OutstandingPrize { get; set; }
            public bool Seasonal { get; set; }
        }
    }
}
