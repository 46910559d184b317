/*
 * Backs the account screen with one command per action. Most commands follow one pattern: set
 * IsBusy, yield for 100 ms, push a page onto the account navigation stack, then clear IsBusy. The
 * email and phone commands instead hand a mailto or tel URI to the system launcher. The message
 * command opens its page modally, and the close command asks for confirmation before ending the
 * session.
 */
using System;
using System.Threading.Tasks;
using ElsaZa.Common;
using ElsaZa.Configuration;
using ElsaZa.Models;
using ElsaZa.Models.Profile;
using static ElsaZa.Session.Principal;
using ElsaZa.Views.Benefits;
using ElsaZa.Views.MyAccount;
using ElsaZa.Views.UserInfo;
using WSClient;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElsaZa.ViewModels
{
    public class MyAccountViewModel : BaseViewModel
    {
        public Command PersonalInfoCommand { get; set; }
        public Command BenefitsCommand { get; set; }
        public Command TransactionsCommand { get; set; }
        public Command UpdatePasswordCommand { get; set; }
        public Command EmailCommand { get; set; }
        public Command PhoneCommand { get; set; }
        public Command ContactoCommand { get; set; }
        public Command QuestionsCommand { get; set; }

        public Command TermsCommand { get; set; }
        public Command PrivacyCommand { get; set; }
        public Command WarrantyCommand { get; set; }
        public Command CloseCommand { get; set; }
        public Command ShowSettingsCommand { get; set; }
        public Command RequestDeleteCommand { get; set; }
        public Command SendMessageCommand { get; set; }


        /// <summary>
        /// Every lambda here takes no parameter, so each command ignores any CommandParameter set
        /// in the view.
        /// </summary>
        public MyAccountViewModel()
        {
            PersonalInfoCommand = new Command((async () =>
            {
                IsBusy = true;
                // The short delay yields to the UI loop after IsBusy is set, so a bound busy
                // indicator can update before the page is built and pushed.
                await Task.Delay(100);
                await NavigationHolder.Shared.MyAccountNavigation.PushAsync(new ProfilePage(), true);
                IsBusy = false;
            }));
            BenefitsCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                // IsBusy clears only after the push animation finishes, because PushAsync is
                // awaited with animation on.
                await NavigationHolder.Shared.MyAccountNavigation.PushAsync(new LevelBenefitPage(), true);
                IsBusy = false;
            });
            TransactionsCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                await NavigationHolder.Shared.MyAccountNavigation.PushAsync(new TransactionsPage(), true);
                IsBusy = false;
            });
            UpdatePasswordCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                await NavigationHolder.Shared.MyAccountNavigation.PushAsync(new UpdatePasswordPage(), true);
                IsBusy = false;
            });
            EmailCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                // The address comes from app configuration, and the URI carries no subject or
                // body, so the mail app opens with only the recipient filled in.
                await Launcher.OpenAsync(string.Format("mailto:{0}",
                    Configuration.Configuration.Instance.ContactEmail));
                IsBusy = false;
            });
            PhoneCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                // Unlike the email address, the number is read from the customer profile, not from
                // configuration, and its value at tap time is used.
                await Launcher.OpenAsync(string.Format("tel:{0}",
                    CustomerProfile.Instance.ContactPhone));
                IsBusy = false;
            });
            ContactoCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                await NavigationHolder.Shared.MyAccountNavigation.PushAsync(new ContactPage(), true);
                IsBusy = false;
            });
            QuestionsCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                await NavigationHolder.Shared.MyAccountNavigation.PushAsync(new QuestionsPage(), true);
                IsBusy = false;
            });
            TermsCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                await NavigationHolder.Shared.MyAccountNavigation.PushAsync(new TermsPage(), true);
                // The terms, privacy and warranty pages are plain pushes like the rest, with no
                // data passed to the pages.
                IsBusy = false;
            });
            PrivacyCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                await NavigationHolder.Shared.MyAccountNavigation.PushAsync(new PrivacyPage(), true);
                IsBusy = false;
            });
            WarrantyCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                await NavigationHolder.Shared.MyAccountNavigation.PushAsync(new WarrantyPage(), true);
                IsBusy = false;
            });
            CloseCommand = new Command(async () =>
            {
                // DisplayAlert returns true only for the accept button, so cancelling or
                // dismissing leaves the session open and IsBusy untouched.
                var send = await Application.Current.MainPage.DisplayAlert("Cerrar Sesión",
                    "¿Estás seguro que deseas Cerrar Sesión?", "Confirmar", "Cancelar");
                if (send)
                {
                    // The busy state is set only after confirmation, so no indicator shows while
                    // the dialog is open.
                    IsBusy = true;
                    await Task.Delay(100);
                    // Shared here is the session holder from ElsaZa.Session.Principal, not a
                    // view model instance.
                    Shared.CloseSession();
                    IsBusy = false;
                }
            });
            RequestDeleteCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                // This only opens the deletion page; no account data is changed here.
                await NavigationHolder.Shared.MyAccountNavigation.PushAsync(new DeleteAccountPage(), true);
                IsBusy = false;
            });
            ShowSettingsCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                await NavigationHolder.Shared.MyAccountNavigation.PushAsync(new SettingsPage(), true);
                IsBusy = false;
            });
            SendMessageCommand = new Command(async () =>
            {
                IsBusy = true;
                await Task.Delay(100);
                // The page goes on the modal stack rather than the account back stack, so it
                // covers the screen and is closed with a modal pop.
                await NavigationHolder.Shared.MyAccountNavigation.PushModalAsync(new ContactMessagePage(), true);
                IsBusy = false;
            });
        }
    }
}
