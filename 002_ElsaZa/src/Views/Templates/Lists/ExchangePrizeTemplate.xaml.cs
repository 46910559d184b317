/*
 * A list item view that, when tapped, opens a detail page for its prize and pushes it onto the
 * shared benefits navigation stack.
 */
using System;
using WSClient.Model;
using ElsaZa.Common;
using ElsaZa.Views.Benefits;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Templates.Lists
{
    public partial class ExchangePrizeTemplate : ContentView
    {
        public ExchangePrizeTemplate()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The prize comes from the tap gesture's command parameter, which must be a
            // PrizeExchangePrize or the cast throws.
            PrizeExchangedDetailPage pr = new PrizeExchangedDetailPage((PrizeExchangePrize)((TappedEventArgs)e).Parameter);
            NavigationHolder.Shared.BenefitsNavigation.PushAsync(pr);
        }
    }
}
