/*
 * Provides the string names used as cache keys, each formed from a fixed base plus a "TEST" suffix
 * when Configuration.Instance.IsTest is true, so test and normal runs get distinct key names. The
 * values come from static initializers, computed once when the type is first used, so IsTest is
 * read at that moment and later changes to it do not alter the keys.
 */
namespace ElsaZa.Configuration
{
    public class CacheKeys
    {
        /// <summary>
        /// Instances carry no state; every key is static.
        /// </summary>
        public CacheKeys()
        {
        }

        /// <summary>
        /// Example: yields "PERIOD_2" normally and "PERIOD_2TEST" in test mode.
        /// </summary>
        public static string CachePeriod { get; } = $"PERIOD_2" + (Configuration.Instance.IsTest ? "TEST" : "");

        public static string CachePeriodList { get; } = $"PERIODS_2" + (Configuration.Instance.IsTest ? "TEST" : "");
        
        public static string UnforgivableGoals { get; } = $"UNFORGIVABLE_2" + (Configuration.Instance.IsTest ? "TEST" : "");
        public static string UnforgivableMovement { get; } = $"UN_MOVEMENTS_2" + (Configuration.Instance.IsTest ? "TEST" : "");

        public static string BadgesKey { get; } = $"BADGES_KEY_2" + (Configuration.Instance.IsTest ? "TEST" : "");

        public static string ProductBillingKey { get; } = $"PRODUCT_BILLING_KEY_2" + (Configuration.Instance.IsTest ? "TEST" : "");

        public static string ProductBillinGoalPoints { get; } = $"PRODUCT_POINTS_KEY_3" + (Configuration.Instance.IsTest ? "TEST" : "");

        public static string ProductYearlyEvaluation { get; } = $"ProductYearlyEvaluation_KEY_3" + (Configuration.Instance.IsTest ? "TEST" : "");

        /// <summary>
        /// Unlike the get-only properties, this is a public writable field, so any code can
        /// reassign it.
        /// </summary>
        public static string CATEGORY_KEY = $"CATEGORY_KEY" + (Configuration.Instance.IsTest ? "TEST" : "");

        public static string DynamicCacheKey { get; } = $"DYNAMIC_F" + (Configuration.Instance.IsTest ? "TEST" : "");


        //MyPoints
        public static string MyPoints_ProductBillinGoalPoints { get; } = $"MyPoints_PBG" + (Configuration.Instance.IsTest ? "TEST" : "");

        /// <summary>
        /// The MyPoints prefix keeps these apart from the keys above, e.g. "MyPoints_PERIODS_2"
        /// versus "PERIODS_2".
        /// </summary>
        public static string MyPoints_CachePeriodList { get; } = $"MyPoints_PERIODS_2" + (Configuration.Instance.IsTest ? "TEST" : "");

        public static string MyPoints_ProductBillingKey { get; } = $"MyPoints_PRODUCT_BILLING_KEY_2" + (Configuration.Instance.IsTest ? "TEST" : "");

        public static string MyPoints_ExchangedKey { get; } = $"MyPoints_EXCHANGED_KEY_3" + (Configuration.Instance.IsTest ? "TEST" : "");

        public static string MyPoints_ShopExchangeKey { get; } = $"MyPoints_ShopExchangeKey_2" + (Configuration.Instance.IsTest ? "TEST" : "");
        public static string MyPoints_TrackingKey { get; } = $"MyPoints_TrackingKey_2" + (Configuration.Instance.IsTest ? "TEST" : "");
    }
}
