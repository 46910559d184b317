using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using APIClient.Models;
using ElsaZa.Common;
using ElsaZa.Views.Missions;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Missions
{
    /// <summary>
    /// What the three mission lists (active, in review, evaluated) share: the missions of one
    /// MisionsHolder list that match the search text and the filter page's choices, a command that
    /// opens the filter page and one that opens a mission's detail.
    /// </summary>
    public abstract class MissionsListViewModel : BaseViewModel
    {
        /// <summary>
        /// Order options of the filter pages: ids 1-4 are name A-Z, name Z-A, points ascending and
        /// points descending.
        /// </summary>
        public const long OrderNameAsc = 1;
        public const long OrderNameDesc = 2;
        public const long OrderPointsAsc = 3;
        public const long OrderPointsDesc = 4;

        private string searchText = string.Empty;

        public string SearchText
        {
            get => searchText;
            set => SetProperty(ref searchText, value);
        }

        public ObservableCollection<Mission> MissionList { get; } = new ObservableCollection<Mission>();

        /// <summary>
        /// The filter page's order option (OrderNameAsc...), null for the holder's order.
        /// </summary>
        public long? Order { get; set; }

        /// <summary>
        /// The filter page's mission type (Configuration's MissionType ids), null for all.
        /// </summary>
        public long? TypeId { get; set; }

        public Command ShowFilterCommand { get; }
        public Command<Mission> DetailCommand { get; }

        protected MissionsListViewModel()
        {
            ShowFilterCommand = new Command(async () => await Application.Current.MainPage.Navigation.PushModalAsync(FilterPage()));
            DetailCommand = new Command<Mission>(async mission => await NavigationHolder.Shared.MisionsNavigation.PushAsync(DetailPage(mission), true));
        }

        /// <summary>
        /// The holder's list this page shows.
        /// </summary>
        protected abstract List<Mission> Missions { get; }

        protected abstract Page FilterPage();

        /// <summary>
        /// Missions already done open their evaluation: status, dates and points.
        /// </summary>
        protected virtual Page DetailPage(Mission mission)
        {
            var page = new MissionEvaluatedDetailPage();
            page.ViewModel.Mission = mission;
            return page;
        }

        /// <summary>
        /// The list's own filter choices (check boxes of its filter page).
        /// </summary>
        protected virtual bool Keep(Mission mission)
        {
            return true;
        }

        public virtual void CleanFilter()
        {
            Order = null;
            TypeId = null;
        }

        /// <summary>
        /// Fills MissionList from the holder: names containing the search text (ignoring case and
        /// accents), of the chosen type, kept by the list's filter, in the chosen order.
        /// </summary>
        public virtual void GetMissions()
        {
            var text = Utilities.RemoveDiacritics(SearchText ?? string.Empty).Trim().ToLower();
            var missions = Missions.Where(it => Keep(it)
                && (TypeId == null || it.Type.IdType == TypeId)
                && Utilities.RemoveDiacritics(it.Name).ToLower().Contains(text));

            switch (Order)
            {
                case OrderNameAsc:
                    missions = missions.OrderBy(it => it.Name);
                    break;
                case OrderNameDesc:
                    missions = missions.OrderByDescending(it => it.Name);
                    break;
                case OrderPointsAsc:
                    missions = missions.OrderBy(it => it.Points);
                    break;
                case OrderPointsDesc:
                    missions = missions.OrderByDescending(it => it.Points);
                    break;
            }

            MissionList.Clear();
            foreach (var mission in missions.ToList())
            {
                MissionList.Add(mission);
            }
        }
    }
}
