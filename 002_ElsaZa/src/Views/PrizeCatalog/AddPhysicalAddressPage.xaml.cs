/*
 * Shows a page bound to its own view model, created along with the page, and closes it by popping
 * the modal stack when the close control is tapped.
 */
using ElsaZa.ViewModels.PrizeCatalog;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPhysicalAddressPage : ContentPage
    {
        public AddPhysicalAddressViewModel ViewModel { get; } = new AddPhysicalAddressViewModel();

        public AddPhysicalAddressPage()
        {
            InitializeComponent();
            // Every binding declared in the XAML resolves against this view model.
            BindingContext = ViewModel;
        }

        private void Close_Tapped(object sender, EventArgs e)
        {
            // This pops the topmost modal page on the app's main page, which is not always this
            // page.
            Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
