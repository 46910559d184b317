using ElsaZa.Common;
using ElsaZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.MyAccount
{
    /// <summary>
    /// The ways to reach the programme: a message, an e-mail or a call (the account's commands).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPage : ContentPage
    {
        public MyAccountViewModel ViewModel { get; }

        public ContactPage()
        {
            this.ViewModel = new MyAccountViewModel();
            InitializeComponent();
            this.BindingContext = this.ViewModel;
            this.ViewModel.BaseContainer = this.baseLayout.main;
            this.baseLayout.BackNavigation = NavigationHolder.Shared.MyAccountNavigation;
            this.baseLayout.ShowBackButton = true;
            this.baseLayout.BackButtonTitle = "Mi Cuenta";
            this.baseLayout.Title = "Contacto";
        }
    }
}
