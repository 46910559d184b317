using ElsaZa.Common;
using ElsaZa.Controls;
using ElsaZa.ViewModels;

namespace ElsaZa.Views
{
    /// <summary>
    /// The main page of a líder: one tab per area, each a navigation stack kept in
    /// NavigationHolder. Each tab is one line of the constructor, in the order the tabs show:
    /// NavigationHolder.Shared.XxxNavigation = NavigationHolder.AddTab(this, rootPage, title, icon).Navigation;
    /// </summary>
    public class MainPage : UFTabbedPage
    {
        public MainViewModel ViewModel { get; }

        public MainPage()
        {
            BindingContext = ViewModel = new MainViewModel();
            NavigationHolder.Shared.BenefitsNavigation = (NavigationHolder.Shared.BenefitPage = NavigationHolder.AddTab(this, new BenefitsPage(), "Beneficios", "ico_premios")).Navigation;
            NavigationHolder.Shared.MisionsNavigation = NavigationHolder.AddTab(this, new Missions.MissionsPage(), "Misiones", "ico_misiones").Navigation;
            NavigationHolder.Shared.TrackingNavigation = NavigationHolder.AddTab(this, new TrackingPage(), "Seguimiento", "ico_seguimiento").Navigation;
            NavigationHolder.Shared.GoalsNavigation = NavigationHolder.AddTab(this, new Goals.GoalsPage(), "Metas", "ico_metas").Navigation;
            NavigationHolder.Shared.MyAccountNavigation = NavigationHolder.AddTab(this, new MyAccount.MyAccountPage(), "Mi Cuenta", "ico_cuenta").Navigation;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.Init();
        }
    }
}
