/*
 * Result holding a list of Shop objects plus a Pagination value; passes true to the base Response
 * constructor.
 */
using bravovan.Model;
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.BackOffice.Response
{
    public class GetShopsByDealerRP : bravovan.Response
    {
        public List<Shop> Shops { get; set; }
        public Pagination Pagination { get; set; }
        public GetShopsByDealerRP() : base(true)
        {}
    } 
}
