using Xamarin.Forms;

namespace ElsaZa.Views
{
    /// <summary>
    /// Shows the logo while the app starts, until OnStart puts the login or main page in its place.
    /// </summary>
    public partial class SplashPage : ContentPage
    {
        public SplashPage()
        {
            InitializeComponent();
        }
    }
}
