/*
 * List item view that opens a detail page for the prize passed as its tap parameter, pushed onto
 * the shared benefits navigation stack.
 */
using ProgressRingControl.Forms.Plugin;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Templates.Lists
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ObjectivePrizeTemplate : ContentView
    {
        public ObjectivePrizeTemplate()
        {
            InitializeComponent();
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Both casts throw if the event is not a tap or its parameter is not this prize type.
            var prize = (Models.PrizeCatalog.PrizeExchangedPrize)((TappedEventArgs)e).Parameter;
            var page = new PrizeCatalog.PrizeDetailPage();
            // Set before pushing, so the page has its prize when shown.
            page.ViewModel.Prize = prize;
            Common.NavigationHolder.Shared.BenefitsNavigation.PushAsync(page);
        }
    }
}
