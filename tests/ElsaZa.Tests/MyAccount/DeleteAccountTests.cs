using bravovan.CustomerArea.Request;
using ElsaZa.Controls;
using ElsaZa.Host;
using ElsaZa.Models.Entry;
using ElsaZa.Session;
using ElsaZa.Views.Login;
using ElsaZa.Views.MyAccount;
using WSClient;
using WSClient.Model.Enum;
using Xamarin.Forms;

namespace ElsaZa.Tests.MyAccount
{
    /// <summary>
    /// Deleting the account: what the customer would lose, the deletion poll, the account marked
    /// as asking for its deletion (a dynamic field the server keeps) and the session closed.
    /// </summary>
    public class DeleteAccountTests : IClassFixture<StandInFixture>
    {
        private readonly string baseUrl;

        public DeleteAccountTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
        }

        [Fact]
        public async Task Delete_AnswersThePollMarksTheAccountAndClosesTheSession()
        {
            var (app, account) = AccountTab.Open(baseUrl, "maria.lopez", "Lideres2026");

            AppHost.OnMain(() => account.ViewModel.RequestDeleteCommand.Execute(null));
            var delete = Assert.IsType<DeleteAccountPage>(AccountTab.Top).ViewModel;
            Assert.Equal(12450, delete.Points);

            AppHost.OnMain(() => delete.RequestDeleteCommand.Execute(null));
            var confirm = Assert.IsType<ConfirmDeleteAccountPage>(AccountTab.Top);
            AccountTab.Until(() => confirm.ViewModel.ShowPoll);
            // Poll 1 (Configuration's DELETE_ACCOUNT_POLL_ID) of GetPollsByCustomer.xml: a choice, then free text.
            Assert.Equal(new long[] { 11, 12 }, confirm.ViewModel.Questions.Select(it => it.Id));
            Assert.IsType<RadioEntry>(confirm.ViewModel.Questions[0].Entry);
            var editor = Phone.Run(() => confirm.FindByName<StackLayout>("content").Children.OfType<StandardEditor>().Single());
            Assert.Equal("Cuéntanos más sobre tu decisión", editor.Placeholder);

            AppHost.OnMain(() =>
            {
                editor.Text = "Cierro el negocio";
                confirm.ViewModel.DeleteAccountCommand.Execute(null);
            });
            AccountTab.Until(() => AppHost.ShownPage(app) is LoginPage);

            Assert.False(Principal.Shared.Session);
            Assert.Equal("Cierro el negocio", confirm.ViewModel.Questions[1].Entry.Value);
            // The server keeps the mark: field 29 (FINAL_USER_DELETE_ACCOUNT_ID) holds 214 (the
            // request of deletion), field 30 the day it was asked.
            var session = await TokenResource.Instance.CustomerArea();
            await new LoginRQ { Session = session, Username = "maria.lopez", Password = "Lideres2026", DeviceType = DeviceType.Android }.Send();
            var fields = (await new GetCustomerRQ { Session = session }.Send()).Customer.DynamicFields;
            Assert.Equal("214", fields.Single(it => it.Id == 29).Value);
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), fields.Single(it => it.Id == 30).Value);
        }
    }
}
