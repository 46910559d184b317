/*
 * Carries a list of PrizeWishList entries and a Model.Pagination alongside the inherited Response
 * members, and constructs the base with true.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace bravovan.CustomerArea.Response
{
    public class GetWishlistRP : bravovan.Response
    {
        public List<PrizeWishList> PrizeList{ get; set; }

        public Model.Pagination Pagination { get; set; }

        public GetWishlistRP() : base(true)
        {
        }
    }
}
