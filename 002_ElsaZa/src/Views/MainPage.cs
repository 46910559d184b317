using ElsaZa.Common;
using ElsaZa.Controls;
using ElsaZa.ViewModels;

namespace ElsaZa.Views
{
    /// <summary>
    /// The main page of a líder: one tab per area, each a navigation stack kept in
    /// NavigationHolder. A tab is one line here, in the order the tabs show, e.g.
    /// NavigationHolder.Shared.MyAccountNavigation = NavigationHolder.AddTab(this, new MyAccountPage(), "Mi Cuenta", "ico_mi_cuenta").Navigation;
    /// </summary>
    public class MainPage : UFTabbedPage
    {
        public MainViewModel ViewModel { get; }

        public MainPage()
        {
            BindingContext = ViewModel = new MainViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.Init();
        }
    }
}
