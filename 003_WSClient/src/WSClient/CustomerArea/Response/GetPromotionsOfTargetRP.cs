/*
 * Response holding a list of Promotion entries; the constructor passes true to bravovan.Response.
 */
using System.Collections.Generic;

namespace WSClient.CustomerArea.Response
{
    public class GetPromotionsOfTargetRP : bravovan.Response
    {
        public List<WSClient.Model.Promotion> Promotions { get; set; }
        public GetPromotionsOfTargetRP() : base(true) { }
    }
}
