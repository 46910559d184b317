/*
 * Checks which page the app shows at start and how it restores a saved log-in, with the app
 * launched through AppHost against the fixture's server. Restart makes a saved session by storing
 * the log-in through Principal.Shared.SetToken in a running app. It then launches the app again,
 * so only the app's storage carries the log-in over. The assertions then read the shared
 * singletons (Principal.Shared, CustomerProfile.Instance, TokenResource.Instance) that the start
 * filled in.
 */
using ElsaZa.Models.Profile;
using ElsaZa.Session;
using ElsaZa.Views;
using ElsaZa.Views.Login;
using bravovan.CustomerArea.Request;
using WSClient;

namespace ElsaZa.Tests.App
{
    /// <summary>
    /// The app's start as the phone runs it, against the back-end stand-in: the page it shows with
    /// and without a saved session, and the customer-area session that closes under it.
    /// </summary>
    public class StartTests : IClassFixture<StandInFixture>
    {
        private readonly string baseUrl;

        public StartTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
            // xUnit builds the class anew for each test, so every test begins from emptied storage
            // with no saved session.
            AppHost.Install();
        }

        /// <summary>
        /// Saves a log-in as the login page does, then starts the app again.
        /// </summary>
        private global::ElsaZa.App Restart(string username, string password)
        {
            // The first launch gives SetToken a started app pointed at the server. The second
            // launch drops cached tokens and earlier handlers, so what the tests see comes from
            // the restore alone.
            AppHost.Launch(baseUrl);
            AppHost.OnMainAsync(() => Principal.Shared.SetToken(username, password)).Wait();
            return AppHost.Launch(baseUrl);
        }

        [Fact]
        public void WithoutSavedSession_ShowsLoginPage()
        {
            var app = AppHost.Launch(baseUrl);

            Assert.IsType<LoginPage>(AppHost.ShownPage(app));
            Assert.False(Principal.Shared.Session);
        }

        [Theory]
        [InlineData("maria.lopez", "Lideres2026", typeof(MainPage), 418230L, false)]
        [InlineData("jorge.ramirez", "Vendedor2026", typeof(DevelMainPage), 300120L, true)]
        public void WithSavedSession_RestoresProfileAndShowsMainPage(string username, string password, Type mainPage, long id, bool super)
        {
            var app = Restart(username, password);

            Assert.IsType(mainPage, AppHost.ShownPage(app));
            Assert.Equal(id, CustomerProfile.Instance.Id);
            Assert.Equal(username, CustomerProfile.Instance.Username);
            Assert.False(string.IsNullOrEmpty(CustomerProfile.Instance.Name));
            Assert.Equal(super, Principal.Shared.IsSuper);
        }

        [Fact]
        public void SavedSessionRefused_ShowsLoginPageSayingItExpired()
        {
            var app = Restart("maria.lopez", "not-the-password");

            var page = Assert.IsType<LoginPage>(AppHost.ShownPage(app));
            Assert.False(Principal.Shared.Session);
            var toast = AppHost.Toast(page.ViewModel.BaseContainer);
            Assert.NotNull(toast);
            Assert.Contains("sesión ha expirado", toast.Value.Text);
        }

        [Fact]
        public async Task SessionNoLogInOpened_LogsInAgainThroughAppAndRetries()
        {
            Restart("rosa.martinez", "Lideres2026");
            // Clearing the customer-area token makes CustomerArea hand out a session not yet
            // logged in. The request must still succeed, and the token held afterwards must differ
            // from it.
            TokenResource.Instance.ClearCustomerAreaToken();
            var unopened = await TokenResource.Instance.CustomerArea();

            var answer = await new GetCustomerRQ { Session = unopened }.Send();

            Assert.True(answer.Success, answer.Message);
            Assert.Equal(418231L, answer.Customer.Id);
            Assert.NotEqual(unopened, await TokenResource.Instance.CustomerArea());
        }
    }
}
