using System;
using ElsaZa.Common;
using ElsaZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.SearchClient
{
    /// <summary>
    /// The super user's client search, root of the search tab: filters for the client list, the
    /// recently seen clients and the way to the search over all clients.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchClientPage : ContentPage
    {
        public SearchClienteViewModel ViewModel { get; }

        public SearchClientPage()
        {
            ViewModel = new SearchClienteViewModel();
            InitializeComponent();
            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.Title = "Buscar cliente";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.Init();
        }

        void Client_Tapped(object sender, EventArgs e)
        {
            ViewModel.GotoDetail((long)((TappedEventArgs)e).Parameter);
        }

        async void MasterSearch_Clicked(object sender, EventArgs e)
        {
            await NavigationHolder.Shared.SearchClientNavigation.PushAsync(new MasterSearchPage());
        }
    }
}
