/*
 * Drives the Benefits tab of the app through its real pages, commands and view models against a
 * server fixture shared by the whole test class, and checks what each screen ends up showing. The
 * constructor logs in before every test, and the Tab helpers open the catalog, the filter and a
 * prize's detail. UI changes run on the main thread through AppHost.OnMain or OnMainAsync, and the
 * tests then read state from view models and shared holders such as BenefitsViewModel.Shared,
 * WishListHolder.Instance and Cart.Current. Where a command finishes later, Tab.Until waits for
 * the result before asserting.
 */
using ElsaZa.Common;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Session;
using ElsaZa.ViewModels;
using ElsaZa.ViewModels.PrizeCatalog;
using ElsaZa.Views;
using ElsaZa.Views.PrizeCatalog;
using ElsaZa.Views.Templates.Entry;
using CheckBox = Plugin.InputKit.Shared.Controls.CheckBox;
using Xamarin.Forms;

namespace ElsaZa.Tests.Benefits
{
    /// <summary>
    /// The Benefits tab of a líder (maria.lopez, 12,450 points) against the back-end stand-in: the
    /// home, the catalog with its search and filter, a prize's detail with the wish list, and the
    /// cart.
    /// </summary>
    public class BenefitsTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// Started and logged in by the constructor; AppHost.ShownPage reads the page currently on
        /// top of this instance.
        /// </summary>
        private readonly global::ElsaZa.App app;
        private readonly string baseUrl;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test logs in again, while the
        /// fixture server itself is shared by the whole class.
        /// </summary>
        public BenefitsTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
            app = Tab.Start(baseUrl, "maria.lopez", "Lideres2026");
        }

        [Fact]
        public async Task Home_ShowsTheCustomersBenefitsFromTheStandIn()
        {
            // The login lands on MainPage, and its first tab is a navigation stack whose root is
            // the Benefits home.
            var main = Assert.IsType<MainPage>(AppHost.ShownPage(app));
            Assert.IsType<BenefitsPage>(((NavigationPage)main.Children[0]).RootPage);
            var home = BenefitsViewModel.Shared;

            // Awaited on the main thread, so all the home lists are filled before the assertions
            // read them.
            await AppHost.OnMainAsync(() => home.Init());

            Assert.Equal(new long[] { 5101, 5103 }, home.PopularPrizeList.Select(it => it.Id));
            // Prizes the 12,450 points reach, two a row; the last row's second place is empty.
            var ready = home.ReadyPrizes.SelectMany(it => new[] { it.Prize1, it.Prize2 }).ToList();
            Assert.Equal(new long[] { 5101, 5102, 5103, 5104 }, ready.Select(it => it.Id));
            // Each ready prize must be visible, must cost no more than the points balance and must
            // have an image.
            Assert.All(ready, it => Assert.True(it.IsVisible && it.Points <= 12450 && it.ImageURL != null));
            Assert.Equal(new[] { "20" }, home.Banners.Select(it => it.CategoryId));
            Assert.Equal(new long[] { 5103, 5108 }, home.ObjectivePrizesList.Select(it => it.Id));
            Assert.Equal(new long[] { 7711, 7720 }, home.PromotionsList.Select(it => it.Id));
            Assert.Equal(new long[] { 5101, 5102 }, home.ExchangePrizeList.Select(it => it.Prize.Id));
            Assert.Equal("https://rewards.example/images/prizes/ELE-0101.jpg", home.ExchangePrizeList[0].Prize.PathImage);
            Assert.Equal(1, home.PendingForReview);
        }

        /// <summary>
        /// Logs in with a second account, so a site opened with the first account's id would fail
        /// the check.
        /// </summary>
        [Fact]
        public void Travels_OpenTheTravelSiteOfTheCustomerLoggedIn()
        {
            // rosa.martinez (id 418231), not the stand-in's first account.
            Tab.Start(baseUrl, "rosa.martinez", "Lideres2026");

            AppHost.OnMain(() => BenefitsViewModel.Shared.ShowTravelsCommand.Execute(null));
            // The launch finishes asynchronously, so the test polls the last opened URI until it
            // carries this account's id.
            Tab.Until(() => Xamarin.Essentials.Launcher.LastOpenedUri?.Contains("/travel/sso/107/418231") == true);
            Assert.Equal("https://tools.loyalty.example/travel/sso/107/418231", Xamarin.Essentials.Launcher.LastOpenedUri);
        }

        [Fact]
        public void Catalog_ListsThePrizesOfTheStandIn_AndTheSearchNarrowsIt()
        {
            var catalog = Tab.OpenCatalog();

            // The count and the bound list agree before and after the search, so both must be kept
            // in step.
            Assert.Equal(8, catalog.NumPrizes);
            Assert.Equal(8, catalog.Prizes.Count);
            Assert.Contains(catalog.Prizes, it => it.Name == "Licuadora de 10 velocidades" && it.Points == 2950 && it.CategoryId == 32);

            // Every word typed in the search entry must be in the name.
            var search = Tab.Find<Controls.StandardEntry>(Tab.Top<PrizesPage>());
            // The assertions follow the setter with no wait, so the list is narrowed as soon as
            // the text changes.
            AppHost.OnMain(() => search.Text = "JUEGO sartenes");

            Assert.Equal(1, catalog.NumPrizes);
            Assert.Equal(5108, Assert.Single(catalog.Prizes).Id);
        }

        [Fact]
        public void Filter_OrdersAndBoundsThePoints_AndAnUntickedBoxFiltersNothing()
        {
            var catalog = Tab.OpenCatalog();

            var filter = Tab.OpenFilter(catalog);
            // The order picker is found through the field it is bound to, not through its label.
            var order = Tab.Find<PickerFormView>(filter, it => it.Field == filter.ViewModel.Order);
            var outstanding = Tab.Find<CheckBox>(filter, it => it.Text == "Premios destacados");
            AppHost.OnMain(() =>
            {
                order.SelectedItem = filter.ViewModel.OrderList.Single(it => it.Name == "Descendente (Puntos)");
                Tab.Price(filter, filter.ViewModel.MinPrice).Text = "2500";
                Tab.Price(filter, filter.ViewModel.MaxPrice).Text = "5000";
                // The box is ticked and then unticked, so a box ending unticked must add no
                // condition.
                outstanding.IsChecked = true;
                outstanding.IsChecked = false;
            });
            Tab.Tap(filter, "Aplicar");

            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            // The bounds include both ends: 5000 and 2500 are both kept, in descending order.
            Assert.Equal(new[] { 5000, 4800, 3500, 3000, 2950, 2500 }, catalog.Prizes.Select(it => it.Points));

            // A second pass ticks the outstanding box, which leaves a single prize.
            filter = Tab.OpenFilter(catalog);
            outstanding = Tab.Find<CheckBox>(filter, it => it.Text == "Premios destacados");
            AppHost.OnMain(() => outstanding.IsChecked = true);
            Tab.Tap(filter, "Aplicar");

            Assert.Equal(new long[] { 5101 }, catalog.Prizes.Select(it => it.Id));
        }

        [Fact]
        public void Filter_AClearedPriceFieldDropsItsBound()
        {
            var catalog = Tab.OpenCatalog();
            var filter = Tab.OpenFilter(catalog);
            AppHost.OnMain(() => Tab.Price(filter, filter.ViewModel.MinPrice).Text = "4000");
            Tab.Tap(filter, "Aplicar");
            // Three of the eight prizes have at least 4000 points.
            Assert.Equal(3, catalog.NumPrizes);

            filter = Tab.OpenFilter(catalog);
            // The filter reopens with the value last applied.
            Assert.Equal("4000", filter.ViewModel.MinPrice.Value);
            // An empty field removes the lower bound, so all eight prizes return.
            AppHost.OnMain(() => Tab.Price(filter, filter.ViewModel.MinPrice).Text = "");
            Tab.Tap(filter, "Aplicar");

            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            Assert.Equal(8, catalog.NumPrizes);
        }

        [Fact]
        public void Filter_CleanUnticksTopTen_AndTheFilterOpensUnticked()
        {
            var catalog = Tab.OpenCatalog();
            var filter = Tab.OpenFilter(catalog);
            AppHost.OnMain(() => Tab.Find<CheckBox>(filter, it => it.Text == "Top 10").IsChecked = true);
            Tab.Tap(filter, "Aplicar");

            // The clean button is tapped on a newly opened filter, not on the one where the box
            // was ticked.
            Tab.Tap(Tab.OpenFilter(catalog), "Limpiar Filtros");

            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            // The reopened filter shows Top 10 unticked, so cleaning resets the stored filter
            // state and not just the page's controls.
            Assert.False(Tab.Find<CheckBox>(Tab.OpenFilter(catalog), it => it.Text == "Top 10").IsChecked);
        }

        [Fact]
        public void Categories_NarrowTheCatalogToTheOneTapped()
        {
            var catalog = Tab.OpenCatalog();

            AppHost.OnMain(() => catalog.ShowCategoryFilterCommand.Execute(null));
            // The category chooser is pushed as its own page, and it closes again once a category
            // is tapped.
            var categories = Assert.IsType<FilterCategoryPage>(AppHost.ShownPage(app));
            var hogar = Tab.Find<Label>(categories, it => it.Text == "Hogar");
            // The label is tapped through its first gesture recognizer, as a user tap would be.
            AppHost.OnMain(() => ((TapGestureRecognizer)hogar.GestureRecognizers[0]).SendTapped(hogar));

            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            Assert.Equal("Hogar", catalog.CategoryLabel);
            Assert.Equal(new long[] { 5102, 5108 }, catalog.Prizes.Select(it => it.Id));
        }

        [Fact]
        public async Task Banner_OpensTheCatalogOnItsCategory()
        {
            // Init must run first, since the banner images exist only once the home has loaded its
            // banners.
            await AppHost.OnMainAsync(() => BenefitsViewModel.Shared.Init());
            // The banner is found by its bound data type rather than by its image.
            var banner = Tab.Find<FFImageLoading.Forms.CachedImage>(Tab.Top<BenefitsPage>(), it => it.BindingContext is Models.Benefit.HomeBanner);

            AppHost.OnMain(() => ((TapGestureRecognizer)banner.GestureRecognizers[0]).SendTapped(banner));

            var catalog = Tab.Top<PrizesPage>().ViewModel;
            // The catalog opens already narrowed to the banner's category, which holds one prize.
            Assert.Equal("Equipamiento para tu negocio", catalog.CategoryLabel);
            Assert.Equal(new long[] { 5103 }, catalog.Prizes.Select(it => it.Id));
        }

        [Fact]
        public void Detail_ShowsTheReviews_AndTheWishListButtonAddsAndRemoves()
        {
            var detail = Tab.OpenDetail(Tab.OpenCatalog(), 5102);

            Assert.Equal("Reseñas (2)", detail.ReviewLabel);
            Assert.Equal(4, detail.Qualify);
            Assert.Equal("+ AGREGAR AL CARRITO", detail.TextRedeemButton);

            // The same command both adds and removes; it completes asynchronously, hence the wait
            // on IsWishList.
            AppHost.OnMain(() => detail.AddToWishListCommand.Execute(null));
            Tab.Until(() => detail.Prize.IsWishList);
            Assert.True(detail.Prize.IsWishList);
            Assert.Contains(WishListHolder.Instance.PrizesList, it => it.Id == 5102);
            // Adding also shows a confirmation toast on the detail page.
            Assert.Equal("Agregado a mis objetivos", Tab.BlackToast(detail));

            AppHost.OnMain(() => detail.AddToWishListCommand.Execute(null));
            Tab.Until(() => !detail.Prize.IsWishList);
            Assert.False(detail.Prize.IsWishList);
            Assert.DoesNotContain(WishListHolder.Instance.PrizesList, it => it.Id == 5102);
        }

        [Fact]
        public async Task AddToCart_ShowsTheCart_WhereALineIsChangedAndRemoved()
        {
            var detail = Tab.OpenDetail(Tab.OpenCatalog(), 5101);

            // Adding from the detail goes straight to the cart with one line of quantity 1.
            AppHost.OnMain(() => detail.AddToCartCommand.Execute(null));

            var cartPage = Tab.Top<CartPage>();
            var line = Assert.Single(Cart.Current.Items);
            Assert.Equal((5101L, 1), (line.Prize.Id, line.Quantity));
            Assert.Equal(1, Cart.Current.ItemsInKart);

            AppHost.OnMain(() => cartPage.ViewModel.EditCommand.Execute(line));
            var edit = Assert.IsType<AddToCartPage>(AppHost.ShownPage(app));
            // Two taps on the plus button take the quantity from 1 to 3.
            Tab.Tap(edit, "+");
            Tab.Tap(edit, "+");
            Tab.Tap(edit, "Actualizar Producto");
            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            // Saving the edit pops back to the same cart page instance rather than pushing a new
            // one.
            Assert.Same(cartPage, Tab.Top<CartPage>());
            Assert.Equal(3, line.Quantity);

            // The header's cart button opens the cart from anywhere in the tab.
            await AppHost.OnMainAsync(() => NavigationHolder.Shared.BenefitsNavigation.PopToRootAsync());
            AppHost.OnMain(() => BenefitsViewModel.Shared.GoToKartCommand.Execute(null));
            cartPage = Tab.Top<CartPage>();

            AppHost.OnMain(() => cartPage.ViewModel.EditCommand.Execute(line));
            edit = Assert.IsType<AddToCartPage>(AppHost.ShownPage(app));
            // With the counter set to 1, one tap on the minus button removes the line and closes
            // the edit page, leaving an empty cart with a count of 0.
            AppHost.OnMain(() => Tab.Find<Controls.CustomStepper>(edit).Counter = 1);
            Tab.Tap(edit, "−");
            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            Assert.Empty(Cart.Current.Items);
            Assert.Equal(0, Cart.Current.ItemsInKart);
        }
    }
}
