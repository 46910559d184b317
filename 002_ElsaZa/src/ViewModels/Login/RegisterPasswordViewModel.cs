using System.Threading.Tasks;
using bravovan.BackOffice.Request;
using ElsaZa.Views.Login;
using ElsaZa.Views.Templates.Modal;
using WSClient;
using WSClient.Model;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Login
{
    /// <summary>
    /// Registration's last step: the customer's username (their e-mail) and password are set in
    /// the back office, and RegisterSuccessPage ends it.
    /// </summary>
    public class RegisterPasswordViewModel : PasswordFormViewModel
    {
        /// <summary>
        /// The customer who registers, as the terminal found them.
        /// </summary>
        public CustomerTerminal Customer { get; set; }

        protected override async Task SavePassword()
        {
            var response = await new ModifyUsernameAndPasswordRQ
            {
                SessionID = await TokenResource.Instance.BackOffice(),
                CustomerId = Customer.Id,
                Username = Customer.PersonalInfo.MailContactData,
                Password = Password.Value
            }.Send();
            if (!response.Success)
            {
                ShowToastModal("Registro", response.Message, ToastModal.Type.ERROR);
                return;
            }

            await Application.Current.MainPage.Navigation.PushAsync(new RegisterSuccessPage());
        }
    }
}
