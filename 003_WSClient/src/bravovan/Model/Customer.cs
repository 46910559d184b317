using System.Collections.Generic;

namespace bravovan.Model
{
    /// <summary>
    /// The customer as the customer-area log-in, GetCustomer and ModifyCustomer handle it: the
    /// fields of an inferior-level customer and the ones below.
    /// </summary>
    public class Customer : global::WSClient.Model.InferiorLevelCustomer
    {
        public string GarrotorCode { get; set; }
        public long ParentCustomerId { get; set; }
        public System.DateTime LastMovement { get; set; }
        public int RechargesCard { get; set; }
        public int UsesCard { get; set; }
        public double PercentajePointsParentCustomer { get; set; }
        public double PercentajeCreditsParentCustomer { get; set; }
        public double GeoLat { get; set; }
        public double GeoLong { get; set; }

        /// <summary>
        /// The log-in replies' name for GeoLat.
        /// </summary>
        public double Geo_lat { get => GeoLat; set => GeoLat = value; }

        /// <summary>
        /// The log-in replies' name for GeoLong.
        /// </summary>
        public double Geo_long { get => GeoLong; set => GeoLong = value; }

        public long Country { get; set; }
        public double TotalMoneyInSale { get; set; }
        public double PaidMoneyInSale { get; set; }
        public int TotalMlmChildren { get; set; }
        public double TotalManualDischargedPoints { get; set; }
        public double TotalDischargedPointsInSale { get; set; }
        public double TotalDischargedPointsInExchanged { get; set; }
        public double TotalDischargedPointsInTransfer { get; set; }
        public List<BillingData> BillingDataList { get; set; }
        public int Registration_shop_id { get; set; }
        public int Registration_net_id { get; set; }
        public int Registration_shop_foreign_id { get; set; }
        public int Registration_net_foreign_id { get; set; }
        public string FacebookId { get; set; }
        public string TwitterId { get; set; }
        public string InstagramId { get; set; }
        public string YoutubeId { get; set; }
    }
}
