/*
 * Builds the verification-code page: a new VerifyCodePasswordViewModel is bound and given the
 * layout's main area, and the header gets its title and back button.
 */
using ElsaZa.Common;
using ElsaZa.ViewModels.UserInfo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.UserInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyCodePasswordPage : ContentPage
    {
        public VerifyCodePasswordViewModel ViewModel { get; }

        public VerifyCodePasswordPage()
        {
            ViewModel = new VerifyCodePasswordViewModel();
            InitializeComponent();
            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;

            // Back pops within the My Account tab's navigation stack, so the page belongs to that
            // tab.
            baseLayout.BackNavigation = NavigationHolder.Shared.MyAccountNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Regresar";
            baseLayout.Title = "Código de Verificación";
        }
    }
}
