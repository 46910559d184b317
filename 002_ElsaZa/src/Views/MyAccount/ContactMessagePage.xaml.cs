/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using ElsaZa.ViewModels.MyAccount;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.MyAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactMessagePage : ContentPage
    {
        public ContactMessagePage()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
