/*
 * Opens a detail page when a prize list item is tapped: it switches the tabbed main page to the
 * benefits tab and pushes the detail page onto that tab's navigation stack, keeping a busy flag
 * raised throughout.
 */
using System;

using Xamarin.Forms;

using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Common;
using ElsaZa.Views.PrizeCatalog;
using static ElsaZa.ViewModels.BenefitsViewModel;

namespace ElsaZa.Views.Templates.Lists
{
    public partial class HomePrizeTemplate : ContentView
    {
        public HomePrizeTemplate()
        {
            InitializeComponent();
        }

		private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			Shared.IsBusy = true;
			// The tap parameter must be a PrizeExchangedPrize, or this cast throws.
			PrizeExchangedPrize clickPrize = (PrizeExchangedPrize)((TappedEventArgs)e).Parameter;
			var myPrizeDetailPage = new PrizeDetailPage();
			myPrizeDetailPage.ViewModel.Prize = clickPrize;

			((TabbedPage)App.Current.MainPage).CurrentPage = NavigationHolder.Shared.BenefitPage;
			// Waits briefly after the tab switch before pushing.
			await System.Threading.Tasks.Task.Delay(10);
			await NavigationHolder.Shared.BenefitsNavigation.PushAsync(myPrizeDetailPage);
			Shared.IsBusy = false;
		}
    }
}
