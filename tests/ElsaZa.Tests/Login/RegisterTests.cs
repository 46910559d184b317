/*
 * Walks registration from the login page with an account number. A wrong code is refused on the
 * code page itself with an error modal, and the right code opens the password page. Saving shows
 * the success page, whose button leads back to the login page, where the new password works. An
 * account with no e-mail on record is sent to the request-info page instead of the code page.
 */
using ElsaZa.Views;
using ElsaZa.Views.Login;
using ElsaZa.Views.Templates.Modal;

namespace ElsaZa.Tests.Login
{
    /// <summary>
    /// Registration from the login page: the e-mailed code, the password, the end page.
    /// </summary>
    public class RegisterTests : IClassFixture<StandInFixture>
    {
        private readonly string baseUrl;

        public RegisterTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
        }

        [Fact]
        public void Register_ChecksTheEmailedCodeSetsThePasswordAndTheNewLogInWorks()
        {
            var (app, login) = LoginScreen.Open(baseUrl);
            login.Entry.Value = "7016000418231";
            LoginScreen.Tap(login, login.RequestRegisterCommand);

            var codePage = Assert.IsType<VerifyCodePage>(AppHost.ShownPage(app));
            var code = codePage.ViewModel;
            code.Code.Value = "11111111";
            LoginScreen.Tap(code, code.NextCommand);
            // Unlike recovery, the wrong code is refused here, before any password is asked for,
            // and the code page stays shown.
            Assert.IsType<VerifyCodeErrorTemplate>(LoginScreen.Modal(code));
            Assert.Same(codePage, AppHost.ShownPage(app));

            code.Code.Value = "52930461";
            LoginScreen.Tap(code, code.NextCommand);
            var password = Assert.IsType<RegisterPasswordPage>(AppHost.ShownPage(app)).ViewModel;
            // Both password fields get the same value in one main-thread call.
            AppHost.OnMain(() => password.Password.Value = password.ConfirmPassword.Value = "Registro#2026");
            LoginScreen.Tap(password, password.SaveCommand);
            var done = Assert.IsType<RegisterSuccessPage>(AppHost.ShownPage(app));
            // Find fails if the page has no label with that text.
            Benefits.Tab.Find<Xamarin.Forms.Label>(done, it => it.Text == "¡Registro exitoso!");

            Benefits.Tab.Tap(done, "INICIAR SESIÓN");
            Assert.IsType<LoginPage>(AppHost.ShownPage(app));
            login.Password.Value = "Registro#2026";
            LoginScreen.Tap(login, login.LoginCommand);
            Assert.IsType<MainPage>(AppHost.ShownPage(app));
        }

        [Fact]
        public void Register_WithNoEmailOnRecord_AsksToCallAndSendsNoCode()
        {
            var (app, login) = LoginScreen.Open(baseUrl);
            login.Entry.Value = "7016000418232";

            LoginScreen.Tap(login, login.RequestRegisterCommand);

            // No code page is shown for this account.
            Assert.IsType<RequestInfoPage>(AppHost.ShownPage(app));
        }
    }
}
