/*
 * Models a movement of credits and points together with its attached data. Movement links to a
 * ShopMovement with its BehaviorFlags, a FlagMovement, a single ProductMovement, and lists of
 * Concept and MovementProduct entries. MovementPromotion and PromotionPrize describe promotions
 * separately from any movement. All classes are plain properties, and nested objects and lists are
 * null until set.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class Movement
    {
        public long Id { get; set; }
        public long Campaign { get; set; }
        public int Terminal { get; set; }
        public string Card { get; set; }
        public string CardOld { get; set; }
        public int Kind { get; set; }
        public string Customer { get; set; }
        public int Operator { get; set; }
        /// <summary>
        /// A property named DateTime of type DateTime is allowed; inside this class the name still
        /// resolves to the type wherever a type is expected.
        /// </summary>
        public DateTime DateTime { get; set; }
        public DateTime LocalTime { get; set; }
        /// <summary>
        /// Charged and discharged amounts are stored separately for credits, gift credits, points
        /// and status points; no net value is computed here.
        /// </summary>
        public double ChargedCredits { get; set; }
        public double DischargedCredits { get; set; }
        public double ChargedGiftCredits { get; set; }
        public double DischargedGiftCredits { get; set; }
        public double ChargedPoints { get; set; }
        public double DischargedPoints { get; set; }
        public double ChargedPointsStatus { get; set; }
        public double DischargedPointsStatus { get; set; }
        public double CurrencyConversion { get; set; }
        public double ProfitMoneyLocal { get; set; }
        public double TotalMoney { get; set; }
        public double TotalBenefits { get; set; }
        public string Notes { get; set; }
        public double Discount { get; set; }
        public string MovementDescription { get; set; }
        /// <summary>
        /// Shop and ShopId are both stored, and this class does not keep them equal to each other.
        /// </summary>
        public ShopMovement Shop { get; set; }
        public long ShopId { get; set; }
        public int KindCharge { get; set; }
        public FlagMovement Flags { get; set; }
        /// <summary>
        /// A single Product and a Products list exist side by side; neither is filled from the
        /// other.
        /// </summary>
        public ProductMovement Product { get; set; }
        public int PromotionErrorCode { get; set; }
        public long SellerId { get; set; }
        /// <summary>
        /// Concepts and Products start null, so check them before iterating.
        /// </summary>
        public List<Concept> Concepts { get; set; }
        public double PointsBenefits { get; set; }
        public double DiscountBenefits { get; set; }
        public List<MovementProduct> Products { get; set; }
    }

    public class MovementPromotion
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public List<PromotionPrize> PromotionPrizes { get; set; }
    }

    public class PromotionPrize
    {
        public int Kind { get; set; }
        public double ValuePrize { get; set; }
        public double FinalPointsPrize { get; set; }
    }

    public class MovementProduct
    {
        public string Code { get; set; }
        public double Points { get; set; }
        public int Quantity { get; set; }
        public double Price { get; set; }
        public double Cost { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public long CategoryId { get; set; }
        public double ChargedPoints { get; set; }
    }

    public class ShopMovement
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public long CampaignIDByDefault { get; set; }
        public long CurrencyID { get; set; }
        public string CurrencySymbol { get; set; }
        public BehaviorFlags Behavior { get; set; }
    }

    public class BehaviorFlags
    {
        /// <summary>
        /// Flags is a string here, unlike the numeric Flags in FlagMovement, and the bools next to
        /// it are not parsed from it.
        /// </summary>
        public string Flags { get; set; }
        public bool IsEnabled { get; set; }
        public bool UseOperator { get; set; }
        public bool Visible { get; set; }
        public bool LockedByDailyLimit { get; set; }
        public bool LockedByTimeslotLimit { get; set; }
    }

    public class FlagMovement
    {
        /// <summary>
        /// Flags is a long here; Canceled, WinPromo and WinDiscount are separate bools not derived
        /// from it.
        /// </summary>
        public long Flags { get; set; }
        public bool Canceled { get; set; }
        public bool WinPromo { get; set; }
        public bool WinDiscount { get; set; }
    }

    public class ProductMovement
    {
        public string Code { get; set; }
        public double Points { get; set; }
        public int Quantity { get; set; }
        public double Price { get; set; }
    }

    public class Concept
    {
        public string Code { get; set; }
        public double Amount { get; set; }
    }
}
