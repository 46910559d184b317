using System;
using ElsaZa.Configuration;
using Xamarin.Forms;
namespace ElsaZa.Views.Login
{
    public partial class RegisterSuccessPage : ContentPage
    {
        /// <summary>
        /// Registration's end: the success text and a button back to the login page.
        /// </summary>
        public RegisterSuccessPage()
        {
            InitializeComponent();
        }

        private void Login_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PopToRootAsync();
        }
    }
}
