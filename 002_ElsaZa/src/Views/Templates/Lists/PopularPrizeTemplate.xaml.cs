/*
 * Opens a detail page for a tapped prize: it switches the app's tabbed main page to the benefits
 * tab, then pushes the page onto that tab's navigation stack.
 */
using ElsaZa.Common;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Views.PrizeCatalog;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ElsaZa.Views.Templates.Lists
{
    public partial class PopularPrizeTemplate : ContentView
    {
        public PopularPrizeTemplate()
        {
            InitializeComponent();
        }


        private async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // The tap's parameter must be a PrizeExchangedPrize, or this cast throws.
            PrizeExchangedPrize prize = (PrizeExchangedPrize)((TappedEventArgs)e).Parameter;

            PrizeDetailPage page = new PrizeDetailPage();
            page.ViewModel.Prize = prize;

            ((TabbedPage)Application.Current.MainPage).CurrentPage = NavigationHolder.Shared.BenefitPage;

            // Waits 10 ms after the tab switch before pushing the page.
            await Task.Delay(10);
            await NavigationHolder.Shared.BenefitsNavigation.PushAsync(page);
        }
    }
}
