using System;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.ViewModels.PrizeCatalog;
using WSClient.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    /// <summary>
    /// Told by FilterCategoryPage when a category was chosen.
    /// </summary>
    public interface ApplyCategoryProtocol
    {
        void ApplyCategory();
    }

    /// <summary>
    /// The prize categories (PrizesHolder.CategoryList), shown modally over the catalog; the one
    /// tapped becomes the catalog's category (PrizesViewModel.StaticFilter.CategoryId).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterCategoryPage : ContentPage
    {
        public ApplyCategoryProtocol Interface { get; set; }

        public FilterCategoryPage()
        {
            InitializeComponent();
            BindableLayout.SetItemsSource(categories, PrizesHolder.Instance.CategoryList);
        }

        private async void Cancel_Clicked(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private async void Category_Tapped(object sender, EventArgs e)
        {
            var category = (PrizeCategory)((TappedEventArgs)e).Parameter;
            PrizesViewModel.StaticFilter.CategoryId = category.Id;
            Interface?.ApplyCategory();
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
