/*
 * Shows the outcome of a prize exchange with either a success view or a success-with-issue view,
 * picked by the constructor flag, and hides the layout's back, cart and notification buttons. Its
 * button closes the modal page and then returns the benefits navigation stack to its root.
 */
using ElsaZa.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuccessExchangePage : ContentPage
    {
        public SuccessExchangePage(bool success = true)
        {
            InitializeComponent();
            baseLayout.ShowBackButton = false;
            baseLayout.title.Text = "Canje de Premio";
			BindingContext = this;
			baseLayout.ShowCartButton = false;
			baseLayout.ShowNotificationButton = false;

            // `this.success` is the XAML element; the bare `success` is the parameter, which
            // shadows it.
            this.success.IsVisible = success;
            success_with_issue.IsVisible = !success;

        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        async void RoundedButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // IsBusy keeps repeated taps from starting the navigation twice while it is awaited.
            if (IsBusy)
                return;
            IsBusy = true;
            await Application.Current.MainPage.Navigation.PopModalAsync();

            // Runs only after the modal has closed, so the benefits stack is reset beneath it.
            await NavigationHolder.Shared.BenefitsNavigation.PopToRootAsync();
            IsBusy = false;
        }
    }
}
