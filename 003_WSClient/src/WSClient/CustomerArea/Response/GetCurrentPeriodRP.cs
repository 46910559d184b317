/*
 * Response carrying one Period, null until assigned. The constructor passes true to
 * bravovan.Response.
 */
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetCurrentPeriodRP: bravovan.Response
    {
        public Period Period { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// 
        public GetCurrentPeriodRP() : base(true)
        {

        }
    }
}
