using System.Threading.Tasks;
using bravovan.CustomerArea.Request;
using ElsaZa.Views.Login.RecoverPassword;
using WSClient;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Login.RecoverPassword
{
    /// <summary>
    /// Recovery's code step: the customer area sends a recovery code to the e-mail; the code goes
    /// with the new password to UpdatePasswordPage, where the server checks it.
    /// </summary>
    public class RecoverCodeViewModel : VerifyCodeViewModel
    {
        public string Email { get; set; }

        public override async Task<bravovan.Response> SendCode()
        {
            return await new GenerateRecoveryCodeRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                Email = Email,
                DeviceType = DeviceType
            }.Send();
        }

        protected override async Task<bravovan.Response> Resend()
        {
            return await new ReSendRecoveryCodeToEmailRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                Email = Email,
                DeviceType = DeviceType
            }.Send();
        }

        protected override async Task Continue()
        {
            var page = new UpdatePasswordPage();
            page.ViewModel.Email = Email;
            page.ViewModel.VerificationCode = Code.Value;
            await Application.Current.MainPage.Navigation.PushAsync(page);
        }
    }
}
