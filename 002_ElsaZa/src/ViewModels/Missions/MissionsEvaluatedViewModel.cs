using System.Collections.Generic;
using System.Linq;
using APIClient.Models;
using ElsaZa.Models;
using ElsaZa.Views.Missions;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Missions
{
    /// <summary>
    /// The evaluated missions (MisionsHolder's completed list: approved, not approved and the
    /// answered trivia), with how many there are and how many were approved.
    /// </summary>
    public class MissionsEvaluatedViewModel : MissionsListViewModel
    {
        public static MissionsEvaluatedViewModel Shared { get; } = new MissionsEvaluatedViewModel();

        private int completedMissions;

        public int CompletedMissions
        {
            get => completedMissions;
            set => SetProperty(ref completedMissions, value);
        }

        private int approvedMissions;

        public int ApprovedMissions
        {
            get => approvedMissions;
            set => SetProperty(ref approvedMissions, value);
        }

        /// <summary>
        /// Filter page's check boxes: show the approved / the not approved missions; both or
        /// neither show all.
        /// </summary>
        public bool ShowApproved { get; set; }
        public bool ShowUnapproved { get; set; }

        protected override List<Mission> Missions => MisionsHolder.Shared.CompletedMissionList;

        protected override Page FilterPage()
        {
            return new MissionsEvaluatedFilterPage();
        }

        protected override bool Keep(Mission mission)
        {
            var approved = mission.Participated.ReviewStatus == Configuration.Configuration.MissionStatusApproved;
            return ShowApproved == ShowUnapproved || (approved ? ShowApproved : ShowUnapproved);
        }

        public override void CleanFilter()
        {
            base.CleanFilter();
            ShowApproved = false;
            ShowUnapproved = false;
        }

        public override void GetMissions()
        {
            base.GetMissions();
            CompletedMissions = Missions.Count;
            ApprovedMissions = Missions.Count(it => it.Participated.ReviewStatus == Configuration.Configuration.MissionStatusApproved);
        }
    }
}
