namespace ElsaZa.ViewModels.Missions
{
    /// <summary>
    /// Filter page of the missions in review: order and mission type.
    /// </summary>
    public class MissionsInReviewFilterViewModel : MissionsFilterViewModel
    {
        public MissionsInReviewFilterViewModel() : base(MissionsInReviewViewModel.Shared)
        {
        }
    }
}
