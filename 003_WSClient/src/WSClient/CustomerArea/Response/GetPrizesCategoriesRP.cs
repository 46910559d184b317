/*
 * Response holding a flat list of PrizeCategory entries; each entry carries its parent link in
 * IdFather.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetPrizesCategoriesRP:bravovan.Response
    {
        public List<PrizeCategory> CategoryList { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public GetPrizesCategoriesRP() : base(true) { }
    }
}
