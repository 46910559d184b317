/*
 * Runs the first step of a password change. It validates the three password fields, confirms the
 * current password by logging in with it again, then asks the back office to send a verification
 * code. On success it pushes VerifyCodePasswordPage with the new password, and that page checks
 * the code and makes the change. IsBusy blocks a second Save while requests are running, and it is
 * reset before each return that follows its setting.
 */
using System;
using System.Windows.Input;
using bravovan.BackOffice.Request;
using bravovan.BackOffice.Response;
using bravovan.CustomerArea.Request;
using bravovan.CustomerArea.Response;
using ElsaZa.Common;
using ElsaZa.Models;
using ElsaZa.Models.Entry;
using ElsaZa.Models.Profile;
using ElsaZa.Views.Templates.Modal;
using ElsaZa.Views.UserInfo;
using WSClient;
using WSClient.Model.Enum;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.UserInfo
{
    public class UpdatePasswordViewModel : BaseViewModel
    {
        public PasswordLoginEntry CurrentPassword { get; set; }
        public PasswordEntry Password { get; set; }
        public PasswordEntry ConfirmPassword { get; set; }
        public ICommand SaveCommand { get; set; }
        public UpdatePasswordViewModel()
        {
            CurrentPassword = new PasswordLoginEntry
            {
                Label = "Contraseña Actual"
            };
            Password = new PasswordEntry
            {
                Label = "Nueva Contraseña"
            };
            ConfirmPassword = new PasswordEntry
            {
                Label = "Confirmar Contraseña"
            };
            SaveCommand = new Command(Save);
        }
        /// <summary>
        /// Validation runs before the busy check. So field errors and the mismatch toast can still
        /// appear while an earlier Save is running.
        /// </summary>
        public async void Save()
        {
            if (!Validate())
            {
                return;
            }
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // An email is required because the verification code request below sends it.
            if (string.IsNullOrEmpty(CustomerProfile.Instance.Email))
            {
                IsBusy = false;
                ShowToastModal("Atención", "Regsitra  tu email en Información personal para continuar", ToastModal.Type.WARNING);
                return;
            }
            // Logging in with the entered current password proves the user knows it. A nonzero
            // AnswerCode counts as failure, and the server's message is shown.
            LoginRQ loginRQ = new LoginRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                Password = CurrentPassword.Value,
                Username = CustomerProfile.Instance.Username,
                DeviceType = Device.RuntimePlatform == "iOS" ? DeviceType.Iphone8 :DeviceType.Android
            };
            LoginRP loginRP = await loginRQ.Send();

            if(loginRP.AnswerCode != 0)
            {
                IsBusy = false;
                ShowToastModal("Ocurrio un error", loginRP.Message, ToastModal.Type.ERROR);
                return;
            }

            // Uses the back office session, whereas the login above uses the customer area
            // session.
            GenVerifyCodeByCustomerRQ rq = new GenVerifyCodeByCustomerRQ
            {
                SessionID = await TokenResource.Instance.BackOffice(),
                CustomerID = CustomerProfile.Instance.Id,
                Email = CustomerProfile.Instance.Email,
                Mobile = CustomerProfile.Instance.MobileNumber,
                DeviceType = Device.RuntimePlatform == "iOS" ? DeviceType.Iphone8 : DeviceType.Android
            };
            GenVerifyCodeByCustomerRP rp = await rq.Send();

            if(rp.AnswerCode != 0)
            {
                IsBusy = false;
                ShowToastModal("Ocurrio un error", rp.Message, ToastModal.Type.ERROR);
                return;
            }
            IsBusy = false;

            // Only the new password is passed to the next page, since ConfirmPassword has already
            // matched it.
            var page = new VerifyCodePasswordPage();
            page.ViewModel.Password = Password.Value;

            await NavigationHolder.Shared.MyAccountNavigation.PushAsync(page);
        }

        /// <summary>
        /// The non-short-circuit &amp;= calls Validate on every field, even after one fails. The
        /// equality check runs only when all three pass. For example, an empty current password
        /// returns false at the field stage, and no mismatch toast is shown.
        /// </summary>
        public bool Validate()
        {
            bool isValid = CurrentPassword.Validate();
            isValid &= Password.Validate();
            isValid &= ConfirmPassword.Validate();

            if (!isValid) {
                return isValid;
            }

            if (Password.Value != ConfirmPassword.Value)
            {
                isValid = false;
                ShowToastModal("Actualizar contraseña", "La confirmación de contraseña no corresponde", ToastModal.Type.ERROR);
            }

            return isValid;
        }
    }
}
