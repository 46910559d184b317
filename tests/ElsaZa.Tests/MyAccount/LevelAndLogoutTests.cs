using ElsaZa.Host;
using ElsaZa.Models.Profile;
using ElsaZa.Session;
using ElsaZa.ViewModels.UserInfo;
using ElsaZa.Views.Benefits;
using ElsaZa.Views.Login;
using ElsaZa.Views.UserInfo.Benefits;
using Xamarin.Forms;

namespace ElsaZa.Tests.MyAccount
{
    /// <summary>
    /// The benefits of the customer's level, and logging out from the account.
    /// </summary>
    public class LevelAndLogoutTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// Only the address is kept, because each test logs in as a different customer.
        /// </summary>
        private readonly string baseUrl;

        public LevelAndLogoutTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
        }

        [Fact]
        public void LevelBenefits_ShowTheLevelOfTheCustomersCategory()
        {
            var (_, account) = AccountTab.Open(baseUrl, "rosa.martinez", "Lideres2026");

            AppHost.OnMain(() => account.ViewModel.BenefitsCommand.Execute(null));

            var page = Assert.IsType<LevelBenefitPage>(AccountTab.Top);
            // The level sits in the shared profile for the logged-in customer, and DynamicLevel is
            // the view the page put in levelContent for it.
            Assert.Equal("Dinámico", CustomerProfile.Instance.Level);
            Assert.IsType<DynamicLevel>(page.FindByName<ContentView>("levelContent").Content);
        }

        [Fact]
        public void CloseSession_Confirmed_ForgetsTheSessionAndShowsLoginPage()
        {
            var (app, account) = AccountTab.Open(baseUrl, "maria.lopez", "Lideres2026");
            // Transactions are loaded first, so the static MovementList holds rows and the last
            // assertion shows that logging out empties it.
            AppHost.OnMain(() => account.ViewModel.TransactionsCommand.Execute(null));
            AccountTab.Until(() => TransactionsViewModel.MovementList.Count > 0);
            AppHost.OnMain(() => account.ViewModel.CloseCommand.Execute(null));
            // The close command first shows this dialog, and Phone.Answer picks its "Confirmar"
            // button.
            Assert.Equal("Cerrar Sesión", Phone.OpenDialog.Title);
            Phone.Answer("Confirmar");
            AccountTab.Until(() => AppHost.ShownPage(app) is LoginPage);

            Assert.False(Principal.Shared.Session);
            // An Id of 0 is the emptied profile left once the session is forgotten.
            Assert.Equal(0, CustomerProfile.Instance.Id);
            // The movements of this customer are not shown to the next one who logs in.
            Assert.Empty(TransactionsViewModel.MovementList);
        }
    }
}
