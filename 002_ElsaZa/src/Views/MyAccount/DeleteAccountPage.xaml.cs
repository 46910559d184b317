/*
 * Builds the account-deletion screen: it creates its view model, binds it, gives it the layout's
 * main container, and sets the shared layout's title, back button and back target. A medium
 * slide-in from the bottom serves as its page animation.
 */
using ElsaZa.Common;
using ElsaZa.ViewModels.MyAccount;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FormsControls.Base;

namespace ElsaZa.Views.MyAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteAccountPage : ContentPage, IAnimationPage
    {

        public DeleteAccountViewModel ViewModel { get; }
        public DeleteAccountPage()
        {
            this.ViewModel = new DeleteAccountViewModel();

            // Assigned before InitializeComponent, because the getter-only property can only be
            // set in the constructor.
            this.PageAnimation = new SlidePageAnimation
            {
                Duration = AnimationDuration.Medium,
                Subtype = AnimationSubtype.FromBottom
            };

            InitializeComponent();
            this.BindingContext = this.ViewModel;
            // Must run after InitializeComponent, because baseLayout comes from the XAML and is
            // not set before that call.
            this.ViewModel.BaseContainer = this.baseLayout.main;
            this.baseLayout.BackNavigation = NavigationHolder.Shared.MyAccountNavigation;
            this.baseLayout.ShowBackButton = true;
            this.baseLayout.BackButtonTitle = "Mi Cuenta";
            this.baseLayout.Title = "Baja de Cuenta";
        }

        public IPageAnimation PageAnimation { get; }

        public void OnAnimationFinished(bool isPopAnimation)
        {

        }

        public void OnAnimationStarted(bool isPopAnimation)
        {

        }

    }
}
