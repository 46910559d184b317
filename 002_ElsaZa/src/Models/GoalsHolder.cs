using System.Collections.Generic;
using System.Threading.Tasks;
using ElsaZa.Models.Profile;
using WSClient;
using WSClient.BackOffice.Request;
using WSClient.Model;

namespace ElsaZa.Models
{
    /// <summary>
    /// What the Goals and Tracking pages share: the periods and the evaluation movements.
    /// </summary>
    public class GoalsHolder
    {
        public static GoalsHolder Shared { get; } = new GoalsHolder();

        private GoalsHolder() { }

        /// <summary>
        /// The periods of the customer's zone, as the back office lists them (ForeignId is the
        /// month as yyyyMM). An answer that fails gives an empty list.
        /// </summary>
        public async Task<List<Period>> Periods()
        {
            var response = await new GetPeriodsRQ
            {
                SessionID = await TokenResource.Instance.BackOffice(),
                ZoneId = CustomerProfile.Instance.ZoneId
            }.Send();

            return response.Success ? response.Periods : new List<Period>();
        }

        /// <summary>
        /// The evaluation movements (kind 45) of the period last searched, each with the
        /// promotions it won (MyPointsHolder.SearchMovementsTracking fills it).
        /// </summary>
        public List<MovementContainer> MovementsEvaluation { get; set; } = new List<MovementContainer>();
    }
}
