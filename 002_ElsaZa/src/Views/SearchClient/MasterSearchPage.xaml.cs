using ElsaZa.Common;
using ElsaZa.ViewModels.SearchClient;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.SearchClient
{
    /// <summary>
    /// Search over all the super user's clients by any of their data, twenty at a time, and the
    /// way into a client's session by their account number.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterSearchPage : ContentPage
    {
        public MasterSearchViewModel ViewModel { get; }

        public MasterSearchPage()
        {
            ViewModel = new MasterSearchViewModel();
            InitializeComponent();
            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.BackNavigation = NavigationHolder.Shared.SearchClientNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Regresar";
            baseLayout.Title = "Buscar en clientes";
        }

        void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel.ApplyFilter();
        }
    }
}
