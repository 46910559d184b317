/*
 * Adds the two expiry check boxes to the shared filter page. They start from
 * MissionsActiveViewModel.Shared's current flags. Apply copies them back after the base class
 * writes order and type, and the base ApplyCommand then reloads the list.
 */
namespace ElsaZa.ViewModels.Missions
{
    /// <summary>
    /// Filter page of the active missions: order, mission type and the missions that end soon.
    /// </summary>
    public class MissionsActiveFilterViewModel : MissionsFilterViewModel
    {
        private bool expires3days;

        public bool Expires3days
        {
            get => expires3days;
            set => SetProperty(ref expires3days, value);
        }

        private bool expiresToday;

        public bool ExpiresToday
        {
            get => expiresToday;
            set => SetProperty(ref expiresToday, value);
        }

        public MissionsActiveFilterViewModel() : base(MissionsActiveViewModel.Shared)
        {
            Expires3days = MissionsActiveViewModel.Shared.Expires3days;
            ExpiresToday = MissionsActiveViewModel.Shared.ExpiresToday;
        }

        protected override void Apply()
        {
            // The base call goes first. The flags take effect only when ApplyCommand calls
            // GetMissions after this returns.
            base.Apply();
            MissionsActiveViewModel.Shared.Expires3days = Expires3days;
            MissionsActiveViewModel.Shared.ExpiresToday = ExpiresToday;
        }
    }
}
