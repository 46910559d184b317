/*
 * Shop record with identity, company and tax data, address, contact details, coordinates, category
 * ids and BehaviorFlags.
 */
using System;

namespace WSClient.Model
{
    public class Shop
    {
        public Int64 Id { get; set; }
        public Int64 ForeignId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CompanyName { get; set; }
        public Int64 Country { get; set; }
        /// <summary>
        /// GeoLevel1 to GeoLevel5 are Int64 values, like Country, not names.
        /// </summary>
        public Int64 GeoLevel1 { get; set; }
        public Int64 GeoLevel2 { get; set; }
        public Int64 GeoLevel3 { get; set; }
        public Int64 GeoLevel4 { get; set; }
        public Int64 GeoLevel5 { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// GeoLat and GeoLong are doubles that default to 0, so an unset shop reads as coordinates
        /// 0, 0.
        /// </summary>
        public Double GeoLat { get; set; }
        public Double GeoLong { get; set; }
        public string ContactName { get; set; }
        public Int32 LocalCurrency { get; set; }
        public string AddressNumber { get; set; }
        public string Zip { get; set; }
        public string TaxNumber { get; set; }
        public string Telephone { get; set; }
        public string ContactTelephone { get; set; }
        public Int32 shopCategory1 { get; set; }
        public Int32 shopCategory2 { get; set; }
        public BehaviorFlags BehaviorFlags { get; set; }
        public string ShopType { get; set; }
    }
}
