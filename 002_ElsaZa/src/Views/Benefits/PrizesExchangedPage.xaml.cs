using System;
using ElsaZa.Common;
using ElsaZa.ViewModels.Benefits;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Benefits
{
    /// <summary>
    /// The redeemed prizes on two tabs: in process (not delivered yet) and completed, each list
    /// loading its next page when the end is reached.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrizesExchangedPage : ContentPage
    {
        public PrizesExchangedViewModel ViewModel { get; }

        public PrizesExchangedPage()
        {
            InitializeComponent();
            baseLayout.BackNavigation = NavigationHolder.Shared.BenefitsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Beneficios";
            baseLayout.Title = "Premios Canjeados";
            ViewModel = new PrizesExchangedViewModel();
            ViewModel.BaseContainer = baseLayout.main;
            BindingContext = ViewModel;
        }

        private void InProcess_Clicked(object sender, EventArgs e)
        {
            ViewModel.SelectedViewModelIndex = 0;
        }

        private void Completed_Clicked(object sender, EventArgs e)
        {
            ViewModel.SelectedViewModelIndex = 1;
        }
    }
}
