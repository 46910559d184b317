/*
 * Provides shared page chrome: a header with a theme gradient, back, cart, notification and
 * settings controls, a title that can replace the logo, and a slot for the page body. Host pages
 * configure it through write-only setters. The back button pops from BackNavigation when set, and
 * otherwise pops a modal from the application's main page. CheckConnectivity hides the body unless
 * there is internet access.
 */
using System;

using Xamarin.Forms;
using ElsaZa.Common;
using ElsaZa.Views.MyAccount;
using ElsaZa.Models;
using System.Threading.Tasks;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Models.Profile;
using Xamarin.Essentials;
using ElsaZa.Models.Notifications;
using ElsaZa.Controls;
using ElsaZa.Configuration;
using ElsaZa.Session;

namespace ElsaZa.Views
{
    public partial class BaseLayout : ContentView
    {
        /// <summary>
        /// When left null, the back button pops a modal page instead of a page from this stack.
        /// </summary>
        public INavigation BackNavigation;

        public BaseLayout()
        {
            InitializeComponent();
            // The gradient applied here stays until BackroundHeader replaces it.
            headerBackground.Background = ThemeController.Shared.MainHeaderGradient();
        }

        public View Body
        {
            set { BodyContent.Content = value; }
            get { return BodyContent.Content; }
        }

        public bool ShowBackButton
        {
            set => backButton.IsVisible = value;
        }

        public bool ShowCartButton
        {
            set
            {
                // The cart button and its frame are always shown or hidden together.
                cartImageButton.IsVisible = value;
                cartFrame.IsVisible = value;
            }
        }

        public bool ShowNotificationButton
        {
            set
            {
                notificationImageButton.IsVisible = value;
                notificationFrame.IsVisible = value;
            }
        }


        public string BackButtonTitle
        {
            set => backButton.Text = value;
        }

        public string BackButtonImage
        {
            set => backButton.ImageSource = value;
        }


        public string Title
        {
            set
            {
                
                title.Text = value;
                title.IsVisible = true;
                // Setting any title hides the logo, and no member here shows the logo again.
                logo.IsVisible = false;
            }
        }

        async void backButton_Clicked(System.Object sender, System.EventArgs e)
        {

            if(this.BackNavigation == null)
            {
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
                return;
            }

            await this.BackNavigation.PopAsync();
        }


        async void settingsButton_Clicked(object sender, EventArgs e)
        {
            // Waits 100 ms before pushing settings onto the shared my-account navigation stack.
            await Task.Delay(100);
            await Common.NavigationHolder.Shared.MyAccountNavigation.PushAsync(new SettingsPage());
        }


        public void CheckConnectivity() {

            // Any other access level, including local or constrained, hides the body. Nothing here
            // listens for connectivity changes, so visibility reflects the state at the time of
            // the call.
            if(Connectivity.NetworkAccess == NetworkAccess.Internet ) {
                BodyContent.IsVisible = true;
                return;
            }

            BodyContent.IsVisible = false;
        }

        public Brush BackroundHeader {
            set => this.headerBackground.Background = value;
        }


    }
}
