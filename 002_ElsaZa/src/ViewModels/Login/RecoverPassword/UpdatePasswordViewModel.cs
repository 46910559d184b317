using System.Threading.Tasks;
using bravovan.CustomerArea.Request;
using ElsaZa.Models.Template;
using ElsaZa.Views.Templates.Modal;
using WSClient;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Login.RecoverPassword
{
    /// <summary>
    /// Recovery's last step: the new password is set with the recovery code the server sent to the
    /// e-mail; RPSuccessTemplate says so, and closing it goes back to the login page.
    /// </summary>
    public class UpdatePasswordViewModel : PasswordFormViewModel, MainModalProtocol
    {
        public string Email { get; set; }
        public string VerificationCode { get; set; }

        protected override async Task SavePassword()
        {
            var response = await new ChangePasswordByRecoveryRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                Email = Email,
                VerificationCode = VerificationCode,
                NewPassword = Password.Value
            }.Send();
            if (!response.Success)
            {
                ShowToastModal("Hay un problema", response.Message, ToastModal.Type.ERROR);
                return;
            }

            ShowMainModal(new RPSuccessTemplate(), this);
        }

        public void ApplyAction()
        {
            Application.Current.MainPage.Navigation.PopToRootAsync();
        }
    }
}
