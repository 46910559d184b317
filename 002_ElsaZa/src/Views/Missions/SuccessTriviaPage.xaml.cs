/*
 * Shows the result of a trivia answer: a positive point total gets a congratulation and an
 * animation, while anything else shows the correct answer. Its button closes the modal, then
 * returns the missions navigation stack to its root.
 */
using ElsaZa.Common;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Missions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuccessTriviaPage : ContentPage
    {
        public SuccessTriviaPage(int points, string answer)
        {
            InitializeComponent();
            
            this.baseLayout.ShowBackButton = false;
            this.baseLayout.title.Text = "Trivia";
            this.BindingContext = this;

            this.baseLayout.ShowCartButton = false;
            this.baseLayout.ShowNotificationButton = false;

            // Zero and negative points both count as a loss, so the animation and the
            // congratulation branch use the same test.
            this.successAnimation.IsVisible = points > 0;
            
            if (points > 0)
            {
                this.title.Text = "¡Felicidades!";
                // The format groups thousands: for example, 1500 becomes "1,500" under a culture
                // that uses commas.
                this.message.Text = $"Has ganado " + String.Format("{0:#,##0}", points) + " puntos.";
            }
            else
            {
                this.title.Text = $"¡Lo sentimos!";
                this.message.Text = $"La respuesta correcta es: {answer}. No te desanimes sigue participando.";
            }
        }

        /// <summary>
        /// Returning false leaves the press unhandled, so the platform's default back behavior
        /// still runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        private async void RoundedButton_Clicked(object sender, EventArgs e)
        {
            // IsBusy blocks a second tap from starting another pop while the first is still
            // awaited.
            if (this.IsBusy)
            {
                return;
            }

            this.IsBusy = true;
            // The modal is closed first, and only then is the missions stack reset to its root.
            await Application.Current.MainPage.Navigation.PopModalAsync();
            await NavigationHolder.Shared.MisionsNavigation.PopToRootAsync();
            this.IsBusy = false;
        }
    }
}
