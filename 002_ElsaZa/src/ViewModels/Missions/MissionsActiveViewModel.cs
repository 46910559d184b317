using System;
using System.Collections.Generic;
using APIClient.Models;
using ElsaZa.Models;
using ElsaZa.Views.Missions;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Missions
{
    /// <summary>
    /// The active missions (MisionsHolder's active list, trivia included); a mission opens its
    /// detail page, from where it is done.
    /// </summary>
    public class MissionsActiveViewModel : MissionsListViewModel
    {
        public static MissionsActiveViewModel Shared { get; } = new MissionsActiveViewModel();

        /// <summary>
        /// Filter page's check boxes: missions ending within three days / ending today.
        /// </summary>
        public bool Expires3days { get; set; }
        public bool ExpiresToday { get; set; }

        protected override List<Mission> Missions => MisionsHolder.Shared.ActiveMissionList;

        protected override Page FilterPage()
        {
            return new MissionsActiveFilterPage();
        }

        protected override Page DetailPage(Mission mission)
        {
            var page = new MissionDetailPage();
            page.ViewModel.Mission = mission;
            return page;
        }

        protected override bool Keep(Mission mission)
        {
            return (!Expires3days || mission.EndDate <= DateTime.Now.AddDays(3))
                && (!ExpiresToday || mission.EndDate.Date == DateTime.Today);
        }

        public override void CleanFilter()
        {
            base.CleanFilter();
            Expires3days = false;
            ExpiresToday = false;
        }
    }
}
