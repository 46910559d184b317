/*
 * Drives the seller's client-search tab. The constructor empties cached clients, signs the seller
 * in and launches the app again, so each test starts on the seller's main page with clients
 * fetched from the server. Tests cover the search filters and name suggestions, a client's detail
 * and the recent-clients list, and the master search's text filter and paging of twenty. They also
 * cover an empty client list, and acting as a client by card. Acting as a client replaces the
 * shared profile and customer-area session until the client session is closed.
 */
using bravovan.CustomerArea.Request;
using ElsaZa.Common;
using ElsaZa.Configuration;
using ElsaZa.Host;
using ElsaZa.Models.Client;
using ElsaZa.Models.Profile;
using ElsaZa.Session;
using ElsaZa.ViewModels.SearchClient;
using ElsaZa.Views;
using ElsaZa.Views.SearchClient;
using ElsaZa.Views.Templates.Entry;
using MonkeyCache.FileStore;
using WSClient;
using Xamarin.Forms;

namespace ElsaZa.Tests.SearchClient
{
    /// <summary>
    /// The super user's client search against the back-end stand-in: jorge.ramirez's clients
    /// (GetMLMInfo: María and Rosa; Ana is blocked), their detail, the search over all of them and
    /// acting as one of them.
    /// </summary>
    public class SearchClientTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// The seller's customer id. Cache keys are built from it, and the profile must return to
        /// it after acting as a client.
        /// </summary>
        private const long SellerId = 300120;
        private readonly string baseUrl;
        private readonly global::ElsaZa.App app;

        public SearchClientTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
            AppHost.Install();
            // What an earlier run left in the cache folder: the seller's clients, recent clients
            // and the categories.
            Barrel.Current.Empty($"ClIENTS_KEY-{SellerId}", $"CACHE_CLIENTS-{SellerId}", CacheKeys.CATEGORY_KEY);
            // The app is launched once so the sign-in has an app to run in, then again so tests
            // start from the page a signed-in seller gets.
            AppHost.Launch(baseUrl);
            // Wait blocks the constructor until the sign-in on the main thread finishes, because
            // an xUnit constructor cannot await.
            AppHost.OnMainAsync(() => Principal.Shared.SetToken("jorge.ramirez", "Vendedor2026")).Wait();
            app = AppHost.Launch(baseUrl);
        }

        /// <summary>
        /// Read anew on each use, so these properties follow the stack built by the latest launch.
        /// </summary>
        private static INavigation Tab => NavigationHolder.Shared.SearchClientNavigation;

        private static Page TabPage => Phone.Run(() => Tab.NavigationStack.Last());

        /// <summary>
        /// The search page is the tab's root at index 0, even while other pages sit above it.
        /// </summary>
        private static SearchClientPage SearchPage => (SearchClientPage)Phone.Run(() => Tab.NavigationStack[0]);

        private static MasterSearchPage OpenMasterSearch()
        {
            // Pushing the page directly opens the master search without going through a menu.
            AppHost.OnMain(() => Tab.PushAsync(new MasterSearchPage()));
            return Assert.IsType<MasterSearchPage>(TabPage);
        }

        [Fact]
        public void Search_ListsTheSellersActiveClientsThatPassTheFilters()
        {
            Assert.IsType<DevelMainPage>(AppHost.ShownPage(app));
            var search = SearchPage.ViewModel;

            // The blocked client is absent from both the developer options and the holder's list,
            // which leaves two.
            Assert.Equal(new[] { "María Guadalupe López Hernández", "Rosa Elena Martínez Cruz" },
                search.SelectDeveloper.Options.Select(it => it.GetDescription()));
            Assert.Equal(new[] { "P-114", "R-214", "P-116", "R-219" }, search.SelectRoute.Options.Select(it => it.GetDescription()));
            Assert.Equal(2, ClientsHolder.Shared.ListOfClients().Count);

            // Typing in the name field suggests the matching clients.
            var name = Phone.Run(() => SearchPage.Descendants().OfType<AutocompleteFormView>().First());
            // Setting the entry's text fills the suggestion list. One child in it means one client
            // matched.
            AppHost.OnMain(() => name.entry.Text = "Rosa");
            Assert.Single(Phone.Run(() => name.FindByName<StackLayout>("contentList").Children.ToList()));

            AppHost.OnMain(() =>
            {
                // Choosing the level and searching pushes the result page onto the tab, which is
                // why TabPage is read next.
                search.SelectLevel.Value = search.SelectLevel.Options.First(it => it.GetDescription() == "Dinámico");
                search.SearchCommand.Execute(null);
            });

            var list = Assert.IsType<ClientListPage>(TabPage);
            var client = Assert.Single(list.ViewModel.Clients);
            Assert.Equal(418231, client.Id);
            Assert.Equal("Rosa Elena Martínez Cruz", client.Name);
            Assert.Equal("Líder Dinámico", client.Level);
        }

        [Fact]
        public void ClientDetail_ShowsTheClientAndShowsAmongRecentClients()
        {
            AppHost.OnMain(() => SearchPage.ViewModel.GotoDetail(418231));
            // The second detail ends on top, and both clients are stored as recent searches, the
            // latest first.
            AppHost.OnMain(() => SearchPage.ViewModel.GotoDetail(418230));

            var detail = Assert.IsType<ClientDetailsPage>(TabPage).ViewModel.Client;
            Assert.Equal("María Guadalupe López Hernández", detail.Name);
            Assert.Equal("7016000418230", detail.Card);
            Assert.Equal("Líder Activo", detail.Level);
            Assert.Equal("ico_nivel_activo", detail.LevelImage);
            Assert.Equal(1, detail.Status.Id);
            Assert.Equal(new[] { "Centro", "Ciudad de México Sur", "Coyoacán", "CEDI Churubusco", "P-114 R-214" },
                new[] { detail.Region, detail.Territory, detail.SubTerritory, detail.CEDI, detail.Route });
            Assert.Equal("05/03/2019", detail.JoinDate);
            Assert.Equal("Av. Insurgentes Sur 1450", detail.Address);

            // A new search page (the app started again) shows the last client seen first.
            var restarted = AppHost.Launch(baseUrl);
            Assert.IsType<DevelMainPage>(AppHost.ShownPage(restarted));
            Assert.Equal(new long[] { 418230, 418231 }, SearchPage.ViewModel.LastSearches.Select(it => it.Id));
        }

        [Fact]
        public void MasterSearch_FiltersOnAnyFieldAndShowsTwentyAtATime()
        {
            var search = OpenMasterSearch().ViewModel;
            // With no text typed, both of the seller's clients are shown.
            Assert.Equal(2, search.Clients.Count);

            // Two words typed without accents together match the fields of only one client.
            AppHost.OnMain(() => search.SearchText = "dinamico noreste");
            Assert.Equal("Rosa Elena Martínez Cruz", Assert.Single(search.Clients).Name);

            AppHost.OnMain(() =>
            {
                // The 43 added clients join the 2 from the server, 45 in all. Clearing the text
                // rebuilds the shown list from the full one.
                search.ClientsComplete.AddRange(Enumerable.Range(1, 43).Select(i => new CustomerClient { Id = i, Name = $"Cliente {i}" }));
                search.SearchText = "";
            });
            // Clients are shown twenty at a time, so the first page holds 20 of the 45.
            Assert.Equal(20, search.Clients.Count);
            var shown = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                // Each call adds up to twenty more: 20 becomes 40, then 45, and the third call
                // finds nothing left to add.
                AppHost.OnMain(() => search.ItemTresholdCommand.Execute(null));
                shown.Add(search.Clients.Count);
            }
            Assert.Equal(new[] { 40, 45, 45 }, shown);
            // Once every client is shown, the threshold is set to -1 so the list stops asking for
            // more.
            Assert.Equal(-1, search.ItemTresholdTrans);
            // The shown list now matches the full list item for item, in the same order.
            Assert.Equal(search.ClientsComplete.Select(it => it.Id), search.Clients.Select(it => it.Id));
        }

        [Fact]
        public void MasterSearch_WithoutClients_IsNotLeftBusy()
        {
            var url = bravovan.Settings.CUSTOMER_AREA_URL;
            // Emptying the cached clients and pointing the customer-area URL away from the
            // fixture's server leaves the page with no clients to load.
            Barrel.Current.Empty($"ClIENTS_KEY-{SellerId}");
            bravovan.Settings.CUSTOMER_AREA_URL = "http://127.0.0.1:9/web/interfaces/customerArea";
            try
            {
                var search = OpenMasterSearch().ViewModel;

                Assert.Empty(search.Clients);
                // An empty result must still clear IsBusy.
                Assert.False(search.IsBusy);
            }
            finally
            {
                // The URL is a shared static setting. Restoring it keeps later tests in the class
                // talking to the fixture's server.
                bravovan.Settings.CUSTOMER_AREA_URL = url;
            }
        }

        [Fact]
        public async Task ActAsClient_ShowsTheClientsMainPage_AndClosingGoesBackToTheSellersOwn()
        {
            var search = OpenMasterSearch().ViewModel;

            AppHost.OnMain(() =>
            {
                // A card search switches the app's whole main page to the client's, not just the
                // tab's top page.
                search.Card.Value = "7016000418230";
                search.SearchByCardCommand.Execute(null);
            });

            var client = Assert.IsType<MainPage>(AppHost.ShownPage(app));
            // The profile now holds the client while Principal still marks the user as super, and
            // the server places the session under the client as well.
            Assert.Equal(418230, CustomerProfile.Instance.Id);
            Assert.True(CustomerProfile.Instance.ShowClientLabel);
            Assert.True(Principal.Shared.IsSuper);
            Assert.Equal(418230, await SessionCustomerId());

            // Closing returns the seller's page, profile and session, and empties the stack of
            // customers acted as.
            AppHost.OnMain(() => client.ViewModel.CloseClientSessionCommand.Execute(null));

            Assert.IsType<DevelMainPage>(AppHost.ShownPage(app));
            Assert.Equal(SellerId, CustomerProfile.Instance.Id);
            Assert.False(CustomerProfile.Instance.ShowClientLabel);
            Assert.True(Principal.Shared.IsSuper);
            Assert.Empty(StackCustomerHolder.Shared.CustomerStack);
            Assert.Equal(SellerId, await SessionCustomerId());

            // The session closes under the seller: the app logs in again as the seller, not as
            // the client.
            TokenResource.Instance._customerArea = "CLOSED-SESSION";
            Assert.Equal(SellerId, await SessionCustomerId());
        }

        [Theory]
        [InlineData("7016000999999", "No existe un Líder con ese número de cuenta.")]
        [InlineData("7016000300120", "No existe un Líder con ese número de cuenta.")]
        [InlineData("7016000418233", "Esta cuenta se encuentra bloqueada.")]
        public void ActAsClient_CardOfNoActiveLeader_StaysInTheSellersSession(string card, string message)
        {
            var page = OpenMasterSearch();

            AppHost.OnMain(() =>
            {
                page.ViewModel.Card.Value = card;
                page.ViewModel.SearchByCardCommand.Execute(null);
            });

            // The master search stays on top: nothing is pushed and the app's page is not
            // replaced.
            Assert.Same(page, TabPage);
            Assert.Equal(message, AppHost.Toast(page.ViewModel.BaseContainer)?.Text);
            Assert.False(page.ViewModel.IsBusy);
            Assert.Equal(SellerId, CustomerProfile.Instance.Id);
            Assert.Empty(StackCustomerHolder.Shared.CustomerStack);
        }

        /// <summary>
        /// The customer the app's customer-area session belongs to, as the back end answers it.
        /// </summary>
        private static async Task<long> SessionCustomerId()
        {
            // Asks the server whose session the app currently holds, so this checks the back end's
            // view and not only the app's profile.
            var answer = await new GetCustomerRQ { Session = await TokenResource.Instance.CustomerArea() }.Send();
            // On a failed answer, the server's message becomes the assertion's failure text.
            Assert.True(answer.Success, answer.Message);
            return answer.Customer.Id;
        }
    }
}
