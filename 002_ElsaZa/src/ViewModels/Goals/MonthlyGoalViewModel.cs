using ElsaZa.Models;
using ElsaZa.Models.Profile;
using ElsaZa.ViewModels.Tracking;
using WSClient;
using WSClient.CustomerArea.Request;

namespace ElsaZa.ViewModels.Goals
{
    /// <summary>
    /// The monthly goal of the period shown in the Goals tab: the goals list by product category
    /// (Goals), built as My Points builds it, and the billing target of that period, which the
    /// page's header reads from the profile.
    /// </summary>
    public class MonthlyGoalViewModel : MyPointsViewModel
    {
        public MonthlyGoalViewModel()
        {
            LevelAndMonthlyGoal();
            SearchBillingTarget();
        }

        /// <summary>
        /// The profile holds the billing target of the month the log-in read; the header shows
        /// the one of the period shown. Left as it is when the period has none.
        /// </summary>
        async void SearchBillingTarget()
        {
            var number = MyPointsHolder.Shared.CurrentPeriod?.PeriodNbr;
            var year = MyPointsHolder.Shared.GetCurrentYear;
            var response = await new GetBillingTargetsRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                PeriodNumber = number,
                PeriodCircle = year
            }.Send();

            var target = response.BillingTargets?.Find(it => it.PeriodNumber == number && it.PeriodCicle == year);
            if (target != null)
            {
                CustomerProfile.Instance.BillingDataMonthly = new MonthlyBillingData
                {
                    BillingTarget = target.BillingData.BillingTarget,
                    TotalMoneyInPeriod = target.BillingData.TotalMoneyInPeriod,
                    AdvancePercentPeriod = target.BillingData.AdvancePercentPeriod
                };
            }
        }
    }
}
