using ElsaZa.Models;
using ElsaZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.MyAccount
{
    /// <summary>
    /// Root page of the My Account tab: the menu of the account's pages and actions.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAccountPage : ContentPage
    {
        public MyAccountViewModel ViewModel { get; }

        public MyAccountPage()
        {
            this.ViewModel = new MyAccountViewModel();
            InitializeComponent();
            this.BindingContext = this.ViewModel;
            this.ViewModel.BaseContainer = this.baseLayout.main;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A page of the tab that closed back to this one leaves its message here (e.g.
            // "Perfil Actualizado").
            if (!MessageStack.Shared.IsEmpty())
            {
                ViewModel.ShowBlackModal(MessageStack.Shared.Pop());
            }
        }
    }
}
