/*
 * Builds the client list page around its own view model and the search tab's navigation, and turns
 * a tapped row into GotoDetail.
 */
using System;
using ElsaZa.Common;
using ElsaZa.ViewModels.SearchClient;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.SearchClient
{
    /// <summary>
    /// The clients that pass the search page's filters; a tap opens the client's detail.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientListPage : ContentPage
    {
        public ClientListViewModel ViewModel { get; }

        public ClientListPage()
        {
            ViewModel = new ClientListViewModel();
            InitializeComponent();
            BindingContext = ViewModel;
            // The view model gets the layout's main area as its container; baseLayout exists only
            // after InitializeComponent, so every line that uses it must come after that call.
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.BackNavigation = NavigationHolder.Shared.SearchClientNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Regresar";
            baseLayout.Title = "Clientes";
        }

        void Client_Tapped(object sender, EventArgs e)
        {
            // The tap's parameter must be a boxed long; a boxed int would fail this unboxing cast.
            ViewModel.GotoDetail((long)((TappedEventArgs)e).Parameter);
        }
    }
}
