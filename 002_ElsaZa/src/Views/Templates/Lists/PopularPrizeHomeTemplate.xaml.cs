/*
 * Item template that, when tapped, opens a prize detail page on the benefits tab, holding the
 * shared busy flag until the page is pushed onto that tab's navigation stack.
 */
using System;
using System.Threading.Tasks;

using ElsaZa.Common;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.ViewModels;
using ElsaZa.Views.PrizeCatalog;

using Xamarin.Forms;

namespace ElsaZa.Views.Templates.Lists
{
    public partial class PopularPrizeHomeTemplate : ContentView
    {
        public PopularPrizeHomeTemplate()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            BenefitsViewModel.Shared.IsBusy = true;
            // The tap's command parameter must be a PrizeExchangedPrize, or this cast throws.
            PrizeExchangedPrize data = (PrizeExchangedPrize)((TappedEventArgs)e).Parameter;

            PrizeDetailPage page = new PrizeDetailPage();

            page.ViewModel.Prize = data;

            ((TabbedPage)Application.Current.MainPage).CurrentPage = NavigationHolder.Shared.BenefitPage;
            // Waits briefly after switching tabs before pushing the detail page.
            await Task.Delay(10);
            await NavigationHolder.Shared.BenefitsNavigation.PushAsync(page);
            BenefitsViewModel.Shared.IsBusy = false;
        }
    }
}
