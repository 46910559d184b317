/*
 * Builds the personal-information page: a new ProfileViewModel is bound and given the layout's
 * main area, and the header is set up under the My Account tab.
 */
using ElsaZa.Common;
using ElsaZa.ViewModels.UserInfo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.UserInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        public ProfileViewModel ViewModel { get; }

        public ProfilePage()
        {
            this.ViewModel = new ProfileViewModel();
            InitializeComponent();
            this.BindingContext = this.ViewModel;
            this.ViewModel.BaseContainer = this.baseLayout.main;
            // The back button pops within the My Account tab's navigation stack.
            this.baseLayout.BackNavigation = NavigationHolder.Shared.MyAccountNavigation;
            this.baseLayout.ShowBackButton = true;
            this.baseLayout.BackButtonTitle = "Mi Cuenta";
            this.baseLayout.Title = "Información Personal";
        }
    }
}
