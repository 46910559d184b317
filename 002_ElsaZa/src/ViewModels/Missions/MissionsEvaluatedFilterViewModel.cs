/*
 * Adds the approved and not-approved check boxes to the shared filter page. They are read from
 * MissionsEvaluatedViewModel.Shared when the page is built and written back in Apply, after the
 * base class writes order and type.
 */
namespace ElsaZa.ViewModels.Missions
{
    /// <summary>
    /// Filter page of the evaluated missions: order, mission type, approved and not approved.
    /// </summary>
    public class MissionsEvaluatedFilterViewModel : MissionsFilterViewModel
    {
        private bool approvedMissions;

        public bool ApprovedMissions
        {
            get => approvedMissions;
            set => SetProperty(ref approvedMissions, value);
        }

        private bool unapprovedMissions;

        public bool UnapprovedMissions
        {
            get => unapprovedMissions;
            set => SetProperty(ref unapprovedMissions, value);
        }

        public MissionsEvaluatedFilterViewModel() : base(MissionsEvaluatedViewModel.Shared)
        {
            // Starting from the list's flags makes a reopened page show the last applied choice;
            // unapplied changes are lost with this instance.
            ApprovedMissions = MissionsEvaluatedViewModel.Shared.ShowApproved;
            UnapprovedMissions = MissionsEvaluatedViewModel.Shared.ShowUnapproved;
        }

        protected override void Apply()
        {
            base.Apply();
            MissionsEvaluatedViewModel.Shared.ShowApproved = ApprovedMissions;
            MissionsEvaluatedViewModel.Shared.ShowUnapproved = UnapprovedMissions;
        }
    }
}
