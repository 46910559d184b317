/*
 * Response holding a list of BillingTarget entries, and the list starts null. Each entry has a
 * double Money value, a period number and cycle kept as strings, and a bravovan BillingData.
 */
using System.Collections.Generic;

namespace WSClient.CustomerArea.Response
{
    public class GetBillingTargetsRP:bravovan.Response
    {
        public List<BillingTarget> BillingTargets { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>

        public GetBillingTargetsRP() : base(true)
        {

        }
    }

    public class BillingTarget
    {
        public double Money { get; set; }
        public string PeriodNumber { get; set; }
        public string PeriodCicle { get; set; }
        public bravovan.Model.BillingData BillingData { get; set; }
    }
}
