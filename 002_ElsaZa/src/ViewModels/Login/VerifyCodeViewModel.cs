using System.Threading.Tasks;
using System.Windows.Input;
using ElsaZa.Models.Entry;
using ElsaZa.Views.Templates.Modal;
using WSClient.Model.Enum;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Login
{
    /// <summary>
    /// The code page (VerifyCodePage): the code the server sent by e-mail, a new code on request
    /// and the step after the code. Registration and password recovery each say how.
    /// </summary>
    public abstract class VerifyCodeViewModel : BaseViewModel
    {
        public NumberEntry Code { get; set; }
        public ICommand ResendCodeCommand { get; }
        public ICommand NextCommand { get; }

        protected static DeviceType DeviceType => Device.RuntimePlatform == Device.iOS ? DeviceType.Iphone8 : DeviceType.Android;

        protected VerifyCodeViewModel()
        {
            Code = new NumberEntry
            {
                Label = "Código de Verificación"
            };
            ResendCodeCommand = new Command(async () => await ResendCode());
            NextCommand = new Command(async () => await Next());
        }

        /// <summary>
        /// Has the server send the code.
        /// </summary>
        public abstract Task<bravovan.Response> SendCode();

        /// <summary>
        /// Has the server send the code again.
        /// </summary>
        protected virtual Task<bravovan.Response> Resend()
        {
            return SendCode();
        }

        /// <summary>
        /// The step after a code has been typed.
        /// </summary>
        protected abstract Task Continue();

        private async Task ResendCode()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            var response = await Resend();
            IsBusy = false;
            if (!response.Success)
            {
                ShowToastModal("Hay un problema", response.Message, ToastModal.Type.ERROR);
                return;
            }

            ShowToastModal("Código enviado", "Hemos enviado el código de verificación a tu correo electrónico", ToastModal.Type.NOTIFICATION);
        }

        private async Task Next()
        {
            if (!Code.Validate() || IsBusy)
            {
                return;
            }

            IsBusy = true;
            await Continue();
            IsBusy = false;
        }
    }
}
