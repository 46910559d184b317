/*
 * Response holding a list of Shop entries, null until assigned. The constructor passes true to
 * bravovan.Response.
 */
using System.Collections.Generic;

namespace WSClient.CustomerArea.Response
{
    public class GetShopsBySellerDealerRP : bravovan.Response
    {
        public List<WSClient.Model.Shop> Shops { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public GetShopsBySellerDealerRP() : base(true) { }
    }
}
