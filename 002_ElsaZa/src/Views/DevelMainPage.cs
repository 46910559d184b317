using ElsaZa.Common;
using ElsaZa.Controls;
using ElsaZa.ViewModels;

namespace ElsaZa.Views
{
    /// <summary>
    /// The main page of a super user (seller): the client search and the areas a seller sees,
    /// one tab a line as in MainPage.
    /// </summary>
    public class DevelMainPage : DevelTabbedPage
    {
        public MainViewModel ViewModel { get; }

        public DevelMainPage()
        {
            BindingContext = ViewModel = new MainViewModel();
            NavigationHolder.Shared.SearchClientNavigation = NavigationHolder.AddTab(this, new SearchClient.SearchClientPage(), "Clientes", "ico_search").Navigation;
            NavigationHolder.Shared.MyAccountNavigation = NavigationHolder.AddTab(this, new MyAccount.MyAccountPage(), "Mi Cuenta", "ico_cuenta").Navigation;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.Init();
        }
    }
}
