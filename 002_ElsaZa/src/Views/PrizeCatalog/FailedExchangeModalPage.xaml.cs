/*
 * Tells the customer that a redemption failed. Its only way out is Accept, which pops the whole
 * Benefits stack back to its root.
 */
using System;
using ElsaZa.Common;
using ElsaZa.ViewModels.PrizeCatalog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    /// <summary>
    /// Shown on the Benefits stack when a redemption failed after the points were taken.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FailedExchangeModalPage : ContentPage
    {
        public FailedExchangeModalViewModel ViewModel { get; } = new FailedExchangeModalViewModel();

        public FailedExchangeModalPage()
        {
            InitializeComponent();
            // No back button, so Accept is the only exit.
            baseLayout.ShowBackButton = false;
            baseLayout.Title = "Canje de Premio";
            ViewModel.BaseContainer = baseLayout.main;
            BindingContext = ViewModel;
        }

        private async void Accept_Clicked(object sender, EventArgs e)
        {
            // Pops to the root rather than one page, which drops every page of the failed exchange
            // and leaves the Benefits tab's first page on top.
            await NavigationHolder.Shared.BenefitsNavigation.PopToRootAsync();
        }
    }
}
