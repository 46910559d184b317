/*
 * Login screen frame whose Body slot hosts page-specific content and whose back button, set
 * through write-only properties, pops the app's navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginBaseLayout : ContentView
    {
        public LoginBaseLayout()
        {
            InitializeComponent();
        }

        public bool ShowBackButton
        {
            set => backButton.IsVisible = value;
        }

        public View Body
        {
            get => BodyContent.Content;
            set => BodyContent.Content = value;
        }

        public string BackButtonTitle
        {
            set => backButton.Text = value;
        }

        public string BackButtonImage
        {
            // The string becomes a file image source through the implicit string-to-ImageSource
            // conversion.
            set => backButton.ImageSource = value;
        }

        async void backButton_Clicked(object sender, EventArgs e)
        {
            // Pops with animation from the application's main page navigation, not from that of
            // the page containing this view.
            await (Application.Current.MainPage).Navigation.PopAsync(true);
        }
    }
}
