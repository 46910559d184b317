/*
 * Opens the movements list and checks that only kinds with a known description are listed and that
 * no more pages are asked for. It then picks one kind in the filter, which is shown modally, and
 * checks the reloaded list. Finally it reopens the filter to confirm the chosen kind is still
 * selected.
 */
using ElsaZa.Views.MyAccount;
using ElsaZa.Views.UserInfo;

namespace ElsaZa.Tests.MyAccount
{
    /// <summary>
    /// The account's movements: the list of the kinds the app knows, and its filter by kind.
    /// </summary>
    public class TransactionsTests : IClassFixture<StandInFixture>
    {
        private readonly string baseUrl;

        public TransactionsTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
        }

        [Fact]
        public void Transactions_ListsKnownKindsThenFilterKeepsOneKindAndShowsIt()
        {
            var (app, account) = AccountTab.Open(baseUrl, "maria.lopez", "Lideres2026");

            AppHost.OnMain(() => account.ViewModel.TransactionsCommand.Execute(null));
            var transactions = Assert.IsType<TransactionsPage>(AccountTab.Top).ViewModel;
            // The list fills after the page is pushed, so the test waits for loading to end with
            // at least one movement.
            AccountTab.Until(() => !transactions.IsBusy && transactions.Transactions.Count > 0);

            // The server's eight movements hold kinds 36 and 45, which the app does not list.
            Assert.Equal(new[] { "Venta", "Redención de premio", "Bonos Acumulados", "Venta", "Redención de premio" },
                transactions.Transactions.Select(it => it.Description));
            Assert.Equal((450, new DateTime(2026, 11, 28, 17, 45, 0)), (transactions.Transactions[0].PointCharge, transactions.Transactions[0].Date));
            // A threshold of -1, as a CollectionView reads it, means the list asks for no further
            // items.
            Assert.Equal(-1, transactions.ItemTreshold);

            AppHost.OnMain(() => transactions.ShowFilterCommand.Execute(null));
            // The filter is a modal page, so it is found through the page the app shows rather
            // than through the account tab's stack.
            var filter = Assert.IsType<TransactionsFilterPage>(AppHost.ShownPage(app));
            AppHost.OnMain(() =>
            {
                filter.Movements.Value = filter.Movements.Options.Single(it => it.GetDescription() == "Redención de premio");
                AccountTab.Tap(filter, "Aplicar");
            });
            // Applying closes the modal and reloads the list. Waiting for both keeps the asserts
            // from seeing the unfiltered movements.
            AccountTab.Until(() => !transactions.IsBusy && app.MainPage.Navigation.ModalStack.Count == 0);

            // The chosen option's id becomes MovementId, and the two redemption movements of the
            // full list are all that remain.
            Assert.Equal(7, transactions.MovementId);
            Assert.Equal(new[] { 3500, 2950 }, transactions.Transactions.Select(it => it.DischargedPoints));

            // Opened again, the filter shows the kind in use.
            AppHost.OnMain(() => transactions.ShowFilterCommand.Execute(null));
            filter = Assert.IsType<TransactionsFilterPage>(AppHost.ShownPage(app));
            Assert.Equal(7, filter.Movements.Value?.GetSelectedId());
        }
    }
}
