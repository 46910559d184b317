/*
 * Shows the account settings, pushed on the My Account stack, with its own SettingsViewModel bound
 * and a back button to Mi Cuenta.
 */
using ElsaZa.Common;
using ElsaZa.ViewModels.MyAccount;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.MyAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsViewModel ViewModel { get; }

        public SettingsPage()
        {
            // Each page gets a new view model, so nothing carries over from an earlier visit.
            this.ViewModel = new SettingsViewModel();
            InitializeComponent();
            this.BindingContext = this.ViewModel;
            // main of the base layout receives the view model's toasts.
            this.ViewModel.BaseContainer = this.baseLayout.main;
            this.baseLayout.BackNavigation = NavigationHolder.Shared.MyAccountNavigation;
            this.baseLayout.ShowBackButton = true;
            this.baseLayout.BackButtonTitle = "Mi Cuenta";
            this.baseLayout.Title = "Configuración";
        }
    }
}
