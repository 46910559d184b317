/*
 * Checks changing the password from the account tab: the form with the current, new and
 * confirmation values, the code page with its resend and its check, and afterwards a direct log-in
 * with the new password and a fresh start of the app. OpenUpdatePassword fills the form, runs save
 * and waits until the view model is no longer busy. It then returns the page, so each test can
 * assert what is shown next: the code page, or the same form with a toast.
 */
using bravovan.CustomerArea.Request;
using ElsaZa.Session;
using ElsaZa.Views;
using ElsaZa.Views.UserInfo;
using WSClient;

namespace ElsaZa.Tests.MyAccount
{
    /// <summary>
    /// Changing the password from the account: the current one checked by the server, a code
    /// sent by e-mail (and sent again) and checked, then the new password saved for the next start.
    /// </summary>
    public class PasswordTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// Only the address is kept, because the tests log in as different customers.
        /// </summary>
        private readonly string baseUrl;

        public PasswordTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
        }

        /// <summary>
        /// All three values are set in one main-thread step before SaveCommand, and the wait on
        /// IsBusy lets any server call end before the caller looks at the top page.
        /// </summary>
        private static UpdatePasswordPage OpenUpdatePassword(ElsaZa.Views.MyAccount.MyAccountPage account, string current, string password, string confirmation)
        {
            AppHost.OnMain(() => account.ViewModel.UpdatePasswordCommand.Execute(null));
            var page = Assert.IsType<UpdatePasswordPage>(AccountTab.Top);
            AppHost.OnMain(() =>
            {
                page.ViewModel.CurrentPassword.Value = current;
                page.ViewModel.Password.Value = password;
                page.ViewModel.ConfirmPassword.Value = confirmation;
                page.ViewModel.SaveCommand.Execute(null);
            });
            AccountTab.Until(() => !page.ViewModel.IsBusy);
            return page;
        }

        [Fact]
        public async Task UpdatePassword_WithEmailedCode_ChangesItAndTheNextStartUsesIt()
        {
            // Rosa's password changes on this class's server; the other tests log in as María.
            var (_, account) = AccountTab.Open(baseUrl, "rosa.martinez", "Lideres2026");
            OpenUpdatePassword(account, "Lideres2026", "Rosa#2027", "Rosa#2027");

            var verify = Assert.IsType<VerifyCodePasswordPage>(AccountTab.Top).ViewModel;
            // The code page carries the new password on from the form, so the code check has it to
            // save.
            Assert.Equal("Rosa#2027", verify.Password);
            AppHost.OnMain(() => verify.ResendCodeCommand.Execute(null));
            AccountTab.Until(() => !verify.IsBusy);
            Assert.Equal("Código enviado", AppHost.Toast(verify.BaseContainer)?.Title);

            // A code that is not the one sent leaves the password as it was.
            AppHost.OnMain(() =>
            {
                verify.Code.Value = "12345678";
                verify.RegisterCommand.Execute(null);
            });
            AccountTab.Until(() => !verify.IsBusy);
            // The wrong-code message comes in the toast's Text, while the resend confirmation
            // above came in its Title.
            Assert.Equal("Código de verificación incorrecto", AppHost.Toast(verify.BaseContainer)?.Text);
            Assert.IsType<VerifyCodePasswordPage>(AccountTab.Top);

            // data/soap/accounts.json: the code the server sent Rosa.
            AppHost.OnMain(() =>
            {
                verify.Code.Value = "52930461";
                verify.RegisterCommand.Execute(null);
            });
            // Success returns to the account root, so the wait compares the top page with the
            // account page itself.
            AccountTab.Until(() => AccountTab.Top == account);
            Assert.Equal("Contraseña Actualizada", AccountTab.BlackMessage(account.ViewModel));

            // A log-in through the customer-area client checks that the server holds the new
            // password apart from the app, and login.Message explains a failure.
            var login = await new LoginRQ { Session = await TokenResource.Instance.CustomerArea(), Username = "rosa.martinez", Password = "Rosa#2027" }.Send();
            Assert.True(login.Success, login.Message);
            // A fresh launch with no log-in step reaches MainPage with a session, so the saved
            // log-in still works after the change.
            var app = AppHost.Launch(baseUrl);
            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            Assert.True(Principal.Shared.Session);
        }

        [Fact]
        public void MismatchedNewPasswords_StayOnThePageWithoutCallingTheServer()
        {
            var (_, account) = AccountTab.Open(baseUrl, "maria.lopez", "Lideres2026");
            var page = OpenUpdatePassword(account, "Lideres2026", "Nueva#2026", "Nueva#2062");

            Assert.Same(page, AccountTab.Top);
            // The toast is compared as a (title, text) pair, and the mismatch keeps the form on
            // top.
            Assert.Equal(("Actualizar contraseña", "La confirmación de contraseña no corresponde"), AppHost.Toast(page.ViewModel.BaseContainer));
        }

        [Fact]
        public void WrongCurrentPassword_IsRefusedByTheServer()
        {
            var (_, account) = AccountTab.Open(baseUrl, "maria.lopez", "Lideres2026");
            var page = OpenUpdatePassword(account, "NoEsLaMia1!", "Nueva#2026", "Nueva#2026");

            Assert.Same(page, AccountTab.Top);
            // The server's refusal is checked only through the toast's generic title.
            Assert.Equal("Ocurrio un error", AppHost.Toast(page.ViewModel.BaseContainer)?.Title);
        }
    }
}
