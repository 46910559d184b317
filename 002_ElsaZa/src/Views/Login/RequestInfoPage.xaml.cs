/*
 * A modal page, shown over the full screen on iOS, that either just closes itself or closes and
 * then returns the main navigation stack to its root page.
 */
using System;
using ElsaZa.Configuration;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
namespace ElsaZa.Views.Login
{
    public partial class RequestInfoPage : ContentPage
    {
        public RequestInfoPage()
        {
            InitializeComponent();

            // On iOS the modal covers the whole screen while the page beneath stays in place
            // behind it.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);
        }

        private void Close_Tapped(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private async void RoundedButton_Clicked(object sender, EventArgs e)
        {
            // The modal pop is awaited first so that the following pop to root acts on the main
            // navigation stack beneath it.
            await Application.Current.MainPage.Navigation.PopModalAsync();
            await Application.Current.MainPage.Navigation.PopToRootAsync();
        }
    }
}
