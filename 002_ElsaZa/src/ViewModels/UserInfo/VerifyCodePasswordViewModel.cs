/*
 * Completes the password change begun in UpdatePasswordViewModel. The user enters the verification
 * code, the back office checks it, and the customer area then changes the password to the value
 * stored in Password. After success, Principal's token is set again with the new password, a
 * message is queued in MessageStack, and the account navigation pops to its root. ResendCode
 * requests a fresh code. Both commands share IsBusy, so neither starts while the other is running.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using bravovan.BackOffice.Request;
using bravovan.BackOffice.Response;
using ElsaZa.Common;
using ElsaZa.Models;
using ElsaZa.Models.Profile;
using ElsaZa.Session;
using ElsaZa.Views.Templates.Modal;
using WSClient;
using WSClient.BackOffice.Request;
using WSClient.BackOffice.Response;
using WSClient.Model.Enum;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using ElsaZa.Models.Entry;
using bravovan.CustomerArea.Request;
using bravovan.CustomerArea.Response;

namespace ElsaZa.ViewModels.UserInfo
{
    public class VerifyCodePasswordViewModel : BaseViewModel
    {
        public NumberEntry Code { get; set; }
        /// <summary>
        /// Set by UpdatePasswordViewModel before this page is pushed, and sent as is with no
        /// further check here.
        /// </summary>
        public string Password { get; set; }
        public ICommand ResendCodeCommand { get; }
        public ICommand RegisterCommand { get; }
        public VerifyCodePasswordViewModel()
        {
            Code = new NumberEntry
            {
                Label = "Código de Verificación"
            };

            ResendCodeCommand = new Command(async () => await ResendCode());
            RegisterCommand = new Command(async () => await ValidateCode());
        }

        /// <summary>
        /// Sends the same request as UpdatePasswordViewModel.Save. On success, a notification toast
        /// says the code went to the user's email.
        /// </summary>
        private async Task ResendCode()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            GenVerifyCodeByCustomerRQ request = new GenVerifyCodeByCustomerRQ
            {
                SessionID = await TokenResource.Instance.BackOffice(),
                CustomerID = CustomerProfile.Instance.Id,
                Email = CustomerProfile.Instance.Email,
                Mobile = CustomerProfile.Instance.MobileNumber,
                DeviceType = Device.RuntimePlatform == "iOS" ? DeviceType.Iphone8 : DeviceType.Android
            };
            GenVerifyCodeByCustomerRP response = await request.Send();

            if (response.AnswerCode != 0)
            {
                IsBusy = false;
                ShowToastModal("Registro", response.Message, ToastModal.Type.ERROR);
                return;
            }

            ShowToastModal("Código enviado", "Hemos enviado el código de activación a tu correo electrónico", ToastModal.Type.NOTIFICATION);
            IsBusy = false;
        }

        /// <summary>
        /// The code is verified before ChangePasswordRQ is sent, so a wrong code stops the change.
        /// A failure at either step clears IsBusy and shows the server's message.
        /// </summary>
        private async Task ValidateCode()
        {
            if (!Code.Validate())
            {
                return;
            }

            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            VerifyCodeByCustomerRQ verifyCode = new VerifyCodeByCustomerRQ
            {
                SessionID = await TokenResource.Instance.BackOffice(),
                VerificationCode = Code.Value,
                CustomerID = CustomerProfile.Instance.Id,
            };
            VerifyCodeByCustomerRP verifyCodeResponse = await verifyCode.Send();

            if (verifyCodeResponse.AnswerCode != 0)
            {
                IsBusy = false;
                ShowToastModal("Ha ocurrido un error", verifyCodeResponse.Message, ToastModal.Type.ERROR);
                return;
            }

            // Carries only the customer area session and the new password, because the current
            // password was already checked by the login on the previous page.
            ChangePasswordRQ request = new ChangePasswordRQ {
                Session = await TokenResource.Instance.CustomerArea(),
                Password = Password
            };

            ChangePasswordRP response = await request.Send();

            if (response.AnswerCode != 0)
            {
                IsBusy = false;
                ShowToastModal("Ocurrio un error", response.Message, ToastModal.Type.ERROR);
                return;
            }

            // Runs only after the server has accepted the change, so the token is built from the
            // username and the new password.
            await Principal.Shared.SetToken(CustomerProfile.Instance.Username, Password);

            IsBusy = false;
            // The message is queued rather than shown here. PopToRootAsync then leaves both this
            // page and the update page behind.
            MessageStack.Shared.Put("Contraseña Actualizada");
            await NavigationHolder.Shared.MyAccountNavigation.PopToRootAsync();
        }
    }
}
