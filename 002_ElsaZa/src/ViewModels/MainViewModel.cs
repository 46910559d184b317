/*
 * Tracks whether the signed-in customer's profile is available and exposes the result as
 * ConnectionError for binding. Init reads a null profile name as a connection error. Retry works
 * only while a session exists: it re-runs session setup and the main theme, then calls Init so the
 * flag reflects the refreshed profile.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ElsaZa.Common;
using ElsaZa.Models;
using ElsaZa.Models.Main;
using ElsaZa.Models.Profile;
using static ElsaZa.Session.Principal;

namespace ElsaZa.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        private bool _connectionError;

        public bool ConnectionError
        {
            get => _connectionError;
            set
            {
                _connectionError = value;
                OnPropertyChanged(nameof(ConnectionError));
            }
        }

        public ObservableCollection<MenuOption> MenuOptions { get; set; } = new ObservableCollection<MenuOption>();


        public MainViewModel()
        {
        }


        public async Task Init()
        {
            IsBusy = true;

            if (!Shared.Session)
            {
                return;
            }

            // Any non-null name, even an empty one, counts as loaded.
            if (CustomerProfile.Instance.Name != null)
            {
                ConnectionError = false;
            }
            else
            {
                ConnectionError = true;
            }

            IsBusy = false;
        }

        public async Task Retry()
        {
            if (Shared.Session)
            {
                await Shared.InitSession();
                ThemeController.Shared.SetMain();
                await Init();
            }
        }
    }
}
