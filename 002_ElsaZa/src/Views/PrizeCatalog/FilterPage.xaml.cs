using System;
using ElsaZa.ViewModels.PrizeCatalog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    /// <summary>
    /// Told by FilterPage when the catalog's filter changed; clean says it was reset.
    /// </summary>
    public interface ApplyFilterProtocol
    {
        void ApplyFilterFromFilterView(bool clean = false);
    }

    /// <summary>
    /// The catalog's filter (order, points range, featured prizes), shown modally over the
    /// catalog. FilterViewModel edits PrizesViewModel.StaticFilter; Interface is told once the
    /// filter was applied or cleaned.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPage : ContentPage
    {
        public FilterViewModel ViewModel { get; } = new FilterViewModel();

        public ApplyFilterProtocol Interface { get; set; }

        public FilterPage()
        {
            InitializeComponent();
            ViewModel.BaseContainer = main;
            BindingContext = ViewModel;
        }

        private async void Cancel_Clicked(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private async void Apply_Clicked(object sender, EventArgs e)
        {
            ViewModel.Apply();
            await Close();
        }

        private async void Clean_Clicked(object sender, EventArgs e)
        {
            ViewModel.Clean();
            await Close();
        }

        /// <summary>
        /// Closes the filter once the view model took it (a value it refused keeps it open).
        /// </summary>
        private async System.Threading.Tasks.Task Close()
        {
            if (!ViewModel.ApplyFilter)
            {
                return;
            }
            Interface?.ApplyFilterFromFilterView(ViewModel.CleanFilter);
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
