using System;
using System.Collections.Specialized;
using ElsaZa.Common;
using ElsaZa.ViewModels.Benefits;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Benefits
{
    /// <summary>
    /// Edits the objective prizes, shown modally over ObjectivePrizesPage: "Quitar" takes a prize
    /// off the wish list, "Agregar más premios" closes it and opens the catalog. Its list follows
    /// ObjectivePrizesViewModel.Shared's while it is open.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ObjectivePrizesModalPage : ContentPage
    {
        public ObjectivePrizesModalViewModel ViewModel { get; } = new ObjectivePrizesModalViewModel();

        public ObjectivePrizesModalPage()
        {
            InitializeComponent();
            BindingContext = ViewModel;
            Fill(null, null);
            ObjectivePrizesViewModel.Shared.ObjectivePrizesList.CollectionChanged += Fill;
        }

        private void Fill(object sender, NotifyCollectionChangedEventArgs e)
        {
            ViewModel.ObjectivePrizesList.Clear();
            foreach (var prize in ObjectivePrizesViewModel.Shared.ObjectivePrizesList)
            {
                ViewModel.ObjectivePrizesList.Add(prize);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ObjectivePrizesViewModel.Shared.ObjectivePrizesList.CollectionChanged -= Fill;
        }

        private async void Close_Clicked(object sender, EventArgs e)
        {
            await NavigationHolder.Shared.BenefitsNavigation.PopModalAsync();
        }

        private async void Add_Clicked(object sender, EventArgs e)
        {
            await NavigationHolder.Shared.BenefitsNavigation.PopModalAsync();
            ObjectivePrizesViewModel.Shared.AddCommand.Execute(null);
        }
    }
}
