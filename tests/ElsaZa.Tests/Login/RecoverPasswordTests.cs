using ElsaZa.Views;
using ElsaZa.Views.Login;
using ElsaZa.Views.Login.RecoverPassword;
using ElsaZa.Views.Templates.Modal;

namespace ElsaZa.Tests.Login
{
    /// <summary>
    /// Password recovery from the login page: the e-mailed recovery code and the new password.
    /// </summary>
    public class RecoverPasswordTests : IClassFixture<StandInFixture>
    {
        private readonly string baseUrl;

        public RecoverPasswordTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
        }

        /// <summary>
        /// Types the code on the code page and the new password on the page after it, and saves.
        /// </summary>
        private static UpdatePasswordPage SaveWithCode(global::ElsaZa.App app, VerifyCodePage codePage, string code)
        {
            // The same code page serves both attempts, so each call overwrites its value.
            codePage.ViewModel.Code.Value = code;
            LoginScreen.Tap(codePage.ViewModel, codePage.ViewModel.NextCommand);
            var page = Assert.IsType<UpdatePasswordPage>(AppHost.ShownPage(app));
            // Both fields get the same value in one main-thread call, so they match.
            AppHost.OnMain(() => page.ViewModel.Password.Value = page.ViewModel.ConfirmPassword.Value = "Recupera#2026");
            LoginScreen.Tap(page.ViewModel, page.ViewModel.SaveCommand);
            return page;
        }

        [Fact]
        public void Recover_SetsTheNewPasswordOnlyWithTheEmailedCode()
        {
            var (app, login) = LoginScreen.Open(baseUrl);
            login.Entry.Value = "maria.lopez@correo.example";
            LoginScreen.Tap(login, login.RecoverPasswordCommand);
            var codePage = Assert.IsType<VerifyCodePage>(AppHost.ShownPage(app));

            // The wrong code is refused with a toast and no success modal.
            var refused = SaveWithCode(app, codePage, "11111111");
            Assert.Equal("Código de verificación incorrecto", AppHost.Toast(refused.ViewModel.BaseContainer)?.Text);
            Assert.Null(LoginScreen.Modal(refused.ViewModel));
            // Pops the update page to return to the code page.
            AppHost.OnMain(() => app.MainPage.Navigation.PopAsync());

            var saved = SaveWithCode(app, codePage, "40718235");
            // Success shows as a modal on the update page; closing it returns to the login page.
            Assert.IsType<RPSuccessTemplate>(LoginScreen.Modal(saved.ViewModel));

            LoginScreen.CloseModal(saved.ViewModel);
            Assert.IsType<LoginPage>(AppHost.ShownPage(app));
            login.Password.Value = "Recupera#2026";
            LoginScreen.Tap(login, login.LoginCommand);
            Assert.IsType<MainPage>(AppHost.ShownPage(app));
        }
    }
}
