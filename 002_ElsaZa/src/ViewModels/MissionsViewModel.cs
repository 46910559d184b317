/*
 * Supplies the missions screen with two short preview lists, three mission counts and commands
 * that open the full lists. GetMissions awaits the shared missions holder's fetch, then fills the
 * previews from the holder's active list and the counts from its completed and in-review lists.
 * RefreshMissions empties the holder first so the reload starts from nothing. One instance is
 * shared through Shared.
 */
using ElsaZa.Common;
using ElsaZa.Models;
using ElsaZa.Views.Missions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using APIClient.Models;
using Xamarin.Forms;

namespace ElsaZa.ViewModels
{
    public class MissionsViewModel : BaseViewModel
    {
        public ObservableCollection<Mission> NewMissionList { get; set; }
        public ObservableCollection<Mission> ActiveMissionList { get; set; }
        /// <summary>
        /// The view must assign both layouts before GetMissions runs, because GetMissions uses them
        /// without a null check.
        /// </summary>
        public StackLayout NewMissionSL { get; set; }
        public StackLayout ActiveMissionSL { get; set; }

        private int completedMissions;

        public int CompletedMissions
        {
            get { return completedMissions; }
            set { SetProperty(ref completedMissions, value); }
        }

        private int approvedMissions;

        public int ApprovedMissions
        {
            get { return approvedMissions; }
            set { SetProperty(ref approvedMissions, value); }
        }

        private int reviewMissions;

        public int ReviewMissions
        {
            get { return reviewMissions; }
            set { SetProperty(ref reviewMissions, value); }
        }

        private bool isRefreshing;

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public MissionsViewModel()
        {
            NewMissionList = new ObservableCollection<Mission>();
            ActiveMissionList = new ObservableCollection<Mission>();

            ActiveMissionsCommand = new Command((async (obj) =>
            {
                var page = new MissionsActivePage();
                await NavigationHolder.Shared.MisionsNavigation.PushAsync(page, true);
            }));

            MissionsCompletedCommand = new Command((async (obj) =>
            {
                var page = new MissionsEvaluatedPage();
                await NavigationHolder.Shared.MisionsNavigation.PushAsync(page, true);
            }));

            MissionsInReviewCommand = new Command((async (obj) =>
            {
                var page = new MissionsInReviewPage();
                await NavigationHolder.Shared.MisionsNavigation.PushAsync(page, true);
            }));
            // Unlike RefreshMissions, the reload command does not clear the holder before
            // fetching.
            ReloadCommand = new Command(GetMissions);
        }

        public Command ActiveMissionsCommand { get; }
        public Command MissionsCompletedCommand { get; }
        public Command MissionsInReviewCommand { get; }
        public Command ReloadCommand { get; }

        public async void GetMissions()
        {
            // This is a re-entry guard: a second call while a fetch is running returns at once and
            // lets the current one finish.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;


            NewMissionList.Clear();
            ActiveMissionList.Clear();

            await MisionsHolder.Shared.GetMissions();

            // Both sections are shown or hidden by whether the holder has any active missions.
            NewMissionSL.IsVisible = MisionsHolder.Shared.ActiveMissionList.Any();
            ActiveMissionSL.IsVisible = MisionsHolder.Shared.ActiveMissionList.Any();
            // With six active missions, this list gets the four with the earliest StartDate. The
            // next loop takes the first four in the holder's order, so one mission can appear in
            // both lists.
            foreach (var mission in MisionsHolder.Shared.ActiveMissionList.OrderBy(x => x.StartDate).Take(4))
            {
                mission.StartTimer();
                NewMissionList.Add(mission);
            }
            foreach (var mission in MisionsHolder.Shared.ActiveMissionList.Take(4))
            {
                mission.StartTimer();
                ActiveMissionList.Add(mission);
            }


            CompletedMissions = MisionsHolder.Shared.CompletedMissionList.Count();
            ApprovedMissions =
                MisionsHolder.Shared.CompletedMissionList.Count(x => x.Participated.ReviewStatus == "Aprobada");
            ReviewMissions = MisionsHolder.Shared.InReviewMissionList.Count();

            IsBusy = false;
            // The refreshing flag is cleared too, so a refresh bound to it ends once the data is
            // in.
            IsRefreshing = false;
        }

        public void RefreshMissions()
        {
            MisionsHolder.Shared.ClearMissions();
            NewMissionList.Clear();
            ActiveMissionList.Clear();
            GetMissions();
        }


        public static MissionsViewModel Shared { get; } = new MissionsViewModel();
    }
}
