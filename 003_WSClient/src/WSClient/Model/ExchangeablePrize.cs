/*
 * Holds prize exchange data in two shapes. ExchangeablePrize is a flat item with an optional shop,
 * catalog, point amount and money amount. ExchangeCode and ExchangePrize each wrap a list of
 * exchanged prizes, and each entry points to a full ExchangePrize2 description, a ShippingCost and
 * a TrackingSend. The only behaviour is TrackingSend.ShippingDateText, which turns an optional
 * shipping date into text; nested objects and lists elsewhere start null.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class ExchangeablePrize
    {
        public long PrizeId { get; set; }
        public string prizeCode { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// These are nullable so that an absent shop, catalog, point or money value stays null
        /// instead of 0. Quantity has no such option and defaults to 0.
        /// </summary>
        public long? ShopId { get; set; }
        public long? CatalogId { get; set; }
        public int? PointUse { get; set; }
        public double? moneyUse { get; set; }
    }

    public class ExchangeCode
    {
        public long Id { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// ExchangeCode names this property Flag, while ExchangePrize uses Flags for the same
        /// ExchangeFlag type; code reading either class must use the matching name.
        /// </summary>
        public ExchangeFlag Flag { get; set; }
        public List<PrizeExchangeCode> PrizeList { get; set; }
    }

    public class PrizeExchangeCode
    {
        public long Id { get; set; }
        /// <summary>
        /// Non-nullable dates: a missing date reads as DateTime.MinValue rather than null, so check
        /// for that value wherever a date may be absent.
        /// </summary>
        public DateTime ExchangeDate { get; set; }
        public DateTime DeliverDate { get; set; }
        public PrizeExchangeFlag Flags { get; set; }
        public double Points { get; set; }
        public double MoneyUsed { get; set; }
        public int Quantity { get; set; }
        public ExchangePrize2 Prize { get; set; }
        public string Name { get; set; }
        public ShippingCost ShippingCost { get; set; }
        public TrackingSend TrackingSend { get; set; }
    }

    public class ExchangePrize
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public ExchangeFlag Flags { get; set; }
        public List<PrizeExchangePrize> PrizeList { get; set; }
    }

    /// <summary>
    /// Carries the same fields as PrizeExchangeCode plus Code, MovementDeliver, PollsDeliver and
    /// Review. The two classes share no base type, so a change to one is not reflected in the
    /// other.
    /// </summary>
    public class PrizeExchangePrize
    {
        public long Id { get; set; }
        public DateTime ExchangeDate { get; set; }
        public DateTime DeliverDate { get; set; }
        public PrizeExchangeFlag Flags { get; set; }
        public string Code { get; set; }
        public double Points { get; set; }
        public double MoneyUsed { get; set; }
        public int Quantity { get; set; }
        public ExchangePrize2 Prize { get; set; }
        public string Name { get; set; }
        public ShippingCost ShippingCost { get; set; }
        public TrackingSend TrackingSend { get; set; }
        public Movement MovementDeliver { get; set; }
        public Poll PollsDeliver { get; set; }
        public Review Review { get; set; }
    }

    public class ExchangePrize2
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double Points { get; set; }
        public double MoneyValue { get; set; }
        public int Stock { get; set; }
        public int MaxToExchange { get; set; }
        public string PrizeCode { get; set; }
        public PrizeExchangeCategory Category { get; set; }
        public PrizeExchangeFlag1 Flags { get; set; }
        public string PathImage { get; set; }
        public string PathImageAbsolute { get; set; }
        public DateTime IssueDate { get; set; }
        /// <summary>
        /// ForeignId is a double here, unlike the long ids used elsewhere in the model.
        /// </summary>
        public double ForeignId { get; set; }
        public long IdCatalog { get; set; }
        public double MinimunPointsEP { get; set; }
        public double ShippingCostLocal { get; set; }
        public double ShippingCostForeign { get; set; }
        public double SuggestedRetailPrice { get; set; }
        public long CurrencyId { get; set; }
        public string CurrencySymbol { get; set; }
        public int CountSee { get; set; }
        public int CountRedention { get; set; }
    }

    public class PrizeExchangeCategory
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public int IdFather { get; set; }
        public int Order { get; set; }
        public string ImageFile { get; set; }
    }

    public class ExchangeFlag
    {
        public int Flags { get; set; }
        public bool Enabled { get; set; }
        public bool RetiredAllPrizes { get; set; }
    }

    public class PrizeExchangeFlag
    {
        /// <summary>
        /// Flags keeps the raw int next to the individual status bools, and the bools are not
        /// derived from it here.
        /// </summary>
        public int Flags { get; set; }
        public bool AvailableForRetirement { get; set; }
        public bool Ordered { get; set; }
        public bool Retired { get; set; }
        public bool SentToShop { get; set; }
        public bool InStock { get; set; }
        public bool Confirmed { get; set; }
        public bool ReturnedForDamage { get; set; }
        public bool NotDeliveredCustomerMissing { get; set; }
        public bool InTransit { get; set; }
    }

    public class PrizeExchangeFlag1
    {
        public bool Enabled { get; set; }
        public bool MixedPayment { get; set; }
        public bool OnlyMoneyToPay { get; set; }
        public bool OutstandingPrize { get; set; }
    }

    public class ShippingCost
    {
        public double ShippingCostValue { get; set; }
        public double ShippingTaxes { get; set; }
    }

    public class TrackingSend
    {
        public string ShippingDocumentNbr { get; set; }
        public string SendingCompany { get; set; }
        public string TrackingNumber { get; set; }
        public DateTime? ShippingDate { get; set; }
        /// <summary>
        /// Has no setter and is computed on each read, so it follows the current ShippingDate.
        /// </summary>
        public string ShippingDateText
        {
            get
            {
                // A null date yields the fixed text "Procesando solicitud" instead of a date, so
                // callers get a non-null string either way.
                if (ShippingDate == null) return "Procesando solicitud";
                // The cast cannot throw because the null case returned above. The format
                // dd/MM/yyyy gives a two-digit day, a two-digit month and a four-digit year; in
                // .NET custom formats the slash stands for the current culture's date separator.
                return ((DateTime)ShippingDate).ToString("dd/MM/yyyy");
            }
        }
        public DateTime? EstimatedDeliverDate { get; set; }
    }

    public class StringtrackingSend
    {
        /// <summary>
        /// Unlike TrackingSend, ShippingDate is non-nullable here and there is no text property, so
        /// an unset date is DateTime.MinValue.
        /// </summary>
        public DateTime ShippingDate { get; set; }
        public string ShippingDocumentNbr { get; set; }
        public string SendingCompany { get; set; }
        public string TrackingNumber { get; set; }
    }

    public class Review
    {
        public Boolean UseReview { get; set; }
        public int StarRate { get; set; }
    }
}
