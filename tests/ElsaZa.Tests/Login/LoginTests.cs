/*
 * Drives the login page through its own commands. Each test installs and opens the app fresh
 * through LoginScreen, fills both fields, taps login and waits for the work to end, then checks
 * the page shown, the shared session and the profile. Logging in by account number and by e-mail
 * address each lead to the main page for that kind of user.
 */
using ElsaZa.Models.Profile;
using ElsaZa.Session;
using ElsaZa.Views;
using ElsaZa.Views.Login;
using WSClient;

namespace ElsaZa.Tests.Login
{
    /// <summary>
    /// Log-in from the login page against the back-end stand-in.
    /// </summary>
    public class LoginTests : IClassFixture<StandInFixture>
    {
        private readonly string baseUrl;

        public LoginTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
        }

        [Theory]
        [InlineData("7016000418230", "Lideres2026", typeof(MainPage), 418230L)]
        [InlineData("jorge.ramirez@correo.example", "Vendedor2026", typeof(DevelMainPage), 300120L)]
        public void LogIn_LoadsTheProfileAndShowsTheMainPage(string entry, string password, Type mainPage, long id)
        {
            var (app, login) = LoginScreen.Open(baseUrl);
            login.Entry.Value = entry;
            login.Password.Value = password;

            // Tap waits until the view model leaves its busy state, so the checks run after the
            // login call has ended.
            LoginScreen.Tap(login, login.LoginCommand);

            // The main page depends on the account: the e-mail row lands on DevelMainPage.
            Assert.IsType(mainPage, AppHost.ShownPage(app));
            Assert.True(Principal.Shared.Session);
            Assert.Equal(id, CustomerProfile.Instance.Id);
            Assert.False(string.IsNullOrEmpty(CustomerProfile.Instance.Name));
        }

        [Theory]
        [InlineData("", "")]
        [InlineData("7016000418230", "")]
        [InlineData("", "Lideres2026")]
        public void EmptyField_ShowsItsRequiredMarkAndSendsNothing(string entry, string password)
        {
            var (app, login) = LoginScreen.Open(baseUrl);
            login.Entry.Value = entry;
            login.Password.Value = password;

            LoginScreen.Tap(login, login.LoginCommand);

            // Each empty field, and only an empty one, is marked as required.
            Assert.Equal(entry == "", login.Entry.ShowRequired);
            Assert.Equal(password == "", login.Password.ShowRequired);
            Assert.IsType<LoginPage>(AppHost.ShownPage(app));
            // No toast and no customer-area token show that no request was sent.
            Assert.Null(AppHost.Toast(login.BaseContainer));
            Assert.Null(TokenResource.Instance._customerArea);
            Assert.False(Principal.Shared.Session);
        }

        [Fact]
        public void WrongPassword_ShowsTheServersMessageAndKeepsNoSession()
        {
            var (app, login) = LoginScreen.Open(baseUrl);
            login.Entry.Value = "7016000418230";
            login.Password.Value = "Lideres2025";

            LoginScreen.Tap(login, login.LoginCommand);

            Assert.IsType<LoginPage>(AppHost.ShownPage(app));
            // The server's own message is shown as a toast on the login page, which stays shown.
            Assert.Equal("Username o pass incorrectos", AppHost.Toast(login.BaseContainer)?.Text);
            Assert.False(Principal.Shared.Session);
        }
    }
}
