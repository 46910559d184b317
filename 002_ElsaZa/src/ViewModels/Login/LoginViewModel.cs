using System;
using System.Threading.Tasks;
using ElsaZa.Models;
using ElsaZa.Models.Entry;
using ElsaZa.Session;
using ElsaZa.ViewModels.Login.RecoverPassword;
using ElsaZa.Views;
using ElsaZa.Views.Login;
using ElsaZa.Views.Templates.Modal;
using WSClient.Model;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Login
{
    /// <summary>
    /// The login page's fields: the card number or e-mail (Entry, which SearchUser reads) and the
    /// password, and the page's three commands.
    /// </summary>
    public class LoginViewModel : BaseSearchUser
    {
        public PasswordLoginEntry Password { get; set; }

        public Command LoginCommand { get; set; }
        public Command RequestRegisterCommand { get; set; }
        public Command RecoverPasswordCommand { get; set; }

        public LoginViewModel()
        {
            Entry = new BaseEntry { Label = "Número de cliente o correo electrónico" };
            Password = new PasswordLoginEntry { Label = "Contraseña" };
            LoginCommand = new Command(async () => await Login());
            RequestRegisterCommand = new Command(async () => await RequestRegister());
            RecoverPasswordCommand = new Command(async () => await RecoverPassword());
        }

        /// <summary>
        /// Finds the customer by card or e-mail, logs the customer area in with their username and
        /// the password, loads the profile and shows the main page (the seller's to a super user).
        /// A log-in the server refuses is forgotten and its message shown.
        /// </summary>
        private async Task Login()
        {
            bool isValid = Password.Validate();
            isValid &= Entry.Validate();
            if (!isValid)
            {
                return;
            }

            var customer = await FindCustomer(SearchUser);
            if (customer == null)
            {
                return;
            }

            await Principal.Shared.SetToken(customer.PersonalInfo.UserName, Password.Value);
            var login = await Principal.Shared.RefreshSession();
            if (!login.Success)
            {
                Principal.Shared.ClearSession();
                IsBusy = false;
                ShowToastModal("Hay un problema", login.Message, ToastModal.Type.ERROR);
                return;
            }

            await Principal.Shared.LoadProfile();
            ThemeController.Shared.SetMain();
            IsBusy = false;
            Application.Current.MainPage = Principal.Shared.IsSuper ? (Page)new DevelMainPage() : new MainPage();
        }

        /// <summary>
        /// Registration: the customer must have an e-mail on record (else RequestInfoPage asks them
        /// to call); a verification code is sent there and the code page opens.
        /// </summary>
        private async Task RequestRegister()
        {
            var customer = await FindCustomer(SearchUserGetInfo);
            if (customer == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(customer.PersonalInfo.MailContactData))
            {
                IsBusy = false;
                await Application.Current.MainPage.Navigation.PushModalAsync(new RequestInfoPage());
                return;
            }

            await SendCode(new RegisterCodeViewModel { Customer = customer }, "Registro");
        }

        /// <summary>
        /// Password recovery: a recovery code goes to the customer's e-mail and the code page opens.
        /// </summary>
        private async Task RecoverPassword()
        {
            var customer = await FindCustomer(SearchUser);
            if (customer == null)
            {
                return;
            }

            await SendCode(new RecoverCodeViewModel { Email = customer.PersonalInfo.MailContactData }, "Recuperar contraseña");
        }

        /// <summary>
        /// The customer the entry names, looked up while the page is busy (it stays busy when one
        /// is found); null when there is none, or when the page is busy already.
        /// </summary>
        private async Task<CustomerTerminal> FindCustomer(Func<Task<CustomerTerminal>> search)
        {
            if (IsBusy)
            {
                return null;
            }

            IsBusy = true;
            var customer = await search();
            IsBusy = customer != null;
            return customer;
        }

        /// <summary>
        /// Has the code sent and opens the code page, or shows why the code was not sent.
        /// </summary>
        private async Task SendCode(VerifyCodeViewModel code, string title)
        {
            var response = await code.SendCode();
            IsBusy = false;
            if (!response.Success)
            {
                ShowToastModal(title, response.Message, ToastModal.Type.ERROR);
                return;
            }

            await Application.Current.MainPage.Navigation.PushAsync(new VerifyCodePage(code));
        }
    }
}
