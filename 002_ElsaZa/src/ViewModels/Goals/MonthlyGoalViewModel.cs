using ElsaZa.ViewModels.Tracking;

namespace ElsaZa.ViewModels.Goals
{
    /// <summary>
    /// The monthly goal of the period shown in the Goals tab: the goals list by product category
    /// (Goals), built as My Points builds it. The page's header binds the profile's billing data.
    /// </summary>
    public class MonthlyGoalViewModel : MyPointsViewModel
    {
        public MonthlyGoalViewModel()
        {
            LevelAndMonthlyGoal();
        }
    }
}
