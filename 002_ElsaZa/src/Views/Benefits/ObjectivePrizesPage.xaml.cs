using System;
using ElsaZa.Common;
using ElsaZa.ViewModels.Benefits;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Benefits
{
    /// <summary>
    /// The customer's objective prizes (the wish list) with how far the points reach towards each;
    /// "Editar" opens the modal that removes them or adds more from the catalog.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ObjectivePrizesPage : ContentPage
    {
        public ObjectivePrizesViewModel ViewModel { get; }

        public ObjectivePrizesPage()
        {
            InitializeComponent();
            baseLayout.BackNavigation = NavigationHolder.Shared.BenefitsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Beneficios";
            baseLayout.Title = "Premios Objetivo";
            ViewModel = ObjectivePrizesViewModel.Shared;
            ViewModel.BaseContainer = baseLayout.main;
            BindingContext = ViewModel;
        }

        /// <summary>
        /// The wish list may have changed in the catalog meanwhile.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.GetObjetivePrizes();
        }

        private async void Edit_Clicked(object sender, EventArgs e)
        {
            await NavigationHolder.Shared.BenefitsNavigation.PushModalAsync(new ObjectivePrizesModalPage());
        }
    }
}
