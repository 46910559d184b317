using System.Collections.Generic;
using APIClient.Models;
using ElsaZa.Models;
using ElsaZa.Views.Missions;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Missions
{
    /// <summary>
    /// The missions sent and waiting for their review (MisionsHolder's in-review list).
    /// </summary>
    public class MissionsInReviewViewModel : MissionsListViewModel
    {
        public static MissionsInReviewViewModel Shared { get; } = new MissionsInReviewViewModel();

        protected override List<Mission> Missions => MisionsHolder.Shared.InReviewMissionList;

        protected override Page FilterPage()
        {
            return new MissionsInReviewFilterPage();
        }
    }
}
