using ElsaZa.Configuration;
using Xamarin.Forms;
namespace ElsaZa.Views.Login
{
    public partial class RegisterSuccessPage : ContentPage
    {
        /// <summary>
        /// Loads the XAML, which declares no content, so the page shows empty.
        /// </summary>
        public RegisterSuccessPage()
        {
            InitializeComponent();
        }
    }
}
