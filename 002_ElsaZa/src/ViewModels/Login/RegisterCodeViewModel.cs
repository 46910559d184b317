using System.Threading.Tasks;
using bravovan.BackOffice.Request;
using ElsaZa.Views.Login;
using ElsaZa.Views.Templates.Modal;
using WSClient;
using WSClient.BackOffice.Request;
using WSClient.Model;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Login
{
    /// <summary>
    /// Registration's code step: the back office sends a verification code to the customer's
    /// e-mail and checks the one typed in; the password is then set on RegisterPasswordPage.
    /// </summary>
    public class RegisterCodeViewModel : VerifyCodeViewModel
    {
        /// <summary>
        /// The customer who registers, as the terminal found them.
        /// </summary>
        public CustomerTerminal Customer { get; set; }

        public override async Task<bravovan.Response> SendCode()
        {
            return await new GenVerifyCodeByCustomerRQ
            {
                SessionID = await TokenResource.Instance.BackOffice(),
                CustomerID = Customer.Id,
                Email = Customer.PersonalInfo.MailContactData,
                Mobile = Customer.PersonalInfo.MobileContactData,
                DeviceType = DeviceType
            }.Send();
        }

        protected override async Task Continue()
        {
            var response = await new VerifyCodeByCustomerRQ
            {
                SessionID = await TokenResource.Instance.BackOffice(),
                CustomerID = Customer.Id,
                VerificationCode = Code.Value
            }.Send();
            if (!response.Success)
            {
                ShowMainModal(new VerifyCodeErrorTemplate());
                return;
            }

            var page = new RegisterPasswordPage();
            page.ViewModel.Customer = Customer;
            await Application.Current.MainPage.Navigation.PushAsync(page);
        }
    }
}
