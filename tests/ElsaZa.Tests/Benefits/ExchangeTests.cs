using bravovan.CustomerArea.Request;
using ElsaZa.Common;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Models.Profile;
using ElsaZa.Views;
using ElsaZa.Views.PrizeCatalog;
using WSClient;
using Xamarin.Forms;

namespace ElsaZa.Tests.Benefits
{
    /// <summary>
    /// The exchange of the cart against the back-end stand-in, which takes each unit's points
    /// from the account's balance: a cart the points cover, a digital certificate, and a cart the
    /// points do not cover.
    /// </summary>
    public class ExchangeTests : IClassFixture<StandInFixture>
    {
        private readonly string baseUrl;

        public ExchangeTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
        }

        /// <summary>
        /// Each unit added to the cart from the prize's detail (back from the cart to the catalog
        /// in between), then the cart's "CANJEAR": the exchange page.
        /// </summary>
        private static ExchangePrizePage CheckOut(params (long Prize, int Units)[] cart)
        {
            var catalog = Tab.OpenCatalog();
            var navigation = NavigationHolder.Shared.BenefitsNavigation;
            foreach (var (prize, units) in cart)
            {
                for (var i = 0; i < units; i++)
                {
                    if (navigation.NavigationStack.Last() is CartPage)
                    {
                        AppHost.OnMainAsync(() => navigation.PopAsync()).Wait();
                        AppHost.OnMainAsync(() => navigation.PopAsync()).Wait();
                    }
                    var detail = Tab.OpenDetail(catalog, prize);
                    AppHost.OnMain(() => detail.AddToCartCommand.Execute(null));
                }
            }
            AppHost.OnMain(() => Tab.Top<CartPage>().ViewModel.CheckOutCommand.Execute(null));
            return Tab.Top<ExchangePrizePage>();
        }

        private static async Task<long> Balance()
        {
            return (long)(await new GetCustomerRQ { Session = await TokenResource.Instance.CustomerArea() }.Send()).Customer.Balance_points;
        }

        [Fact]
        public async Task Exchange_RedeemsEachUnit_AndTheBalanceFallsByTheirPoints()
        {
            var app = Tab.Start(baseUrl, "maria.lopez", "Lideres2026");
            var before = await Balance();

            // Two units of the blender (2,950 points), added one at a time.
            var page = CheckOut((5102, 2));
            var exchange = page.ViewModel;
            Assert.Equal((5102L, 2), (Cart.Current.Items.Single().Prize.Id, Cart.Current.Items.Single().Quantity));
            var address = Assert.IsType<PhysicalAddress>(Assert.Single(exchange.Addresses));
            Assert.Equal(("Av. Insurgentes Sur", "Del Valle Sur", "Benito Juárez", "Ciudad de México"),
                (address.Street, address.Colony, address.Municipality, address.State));
            Assert.Equal("Entre Av. Río Churubusco y Calle 5", exchange.References.Value);
            // Another e-mail typed, then the box unticked: what was typed no longer counts.
            AppHost.OnMain(() =>
            {
                exchange.UseOtherEmail = true;
                exchange.EmailEntry.Value = "otro@correo.example";
                exchange.UseOtherEmail = false;
            });

            AppHost.OnMain(() => exchange.RedeemPrizeCommand.Execute(null));
            Tab.Until(() => AppHost.ShownPage(app) is SuccessExchangePage);

            var success = Assert.IsType<SuccessExchangePage>(AppHost.ShownPage(app));
            Assert.True(success.FindByName<Label>("success").IsVisible);
            Assert.Equal(before - 2 * 2950, await Balance());
            Assert.Equal(before - 2 * 2950, CustomerProfile.Instance.Points);
            Assert.Empty(Cart.Current.Items);

            Tab.Tap(success, "ACEPTAR");
            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            Assert.IsType<BenefitsPage>(Assert.Single(NavigationHolder.Shared.BenefitsNavigation.NavigationStack));
        }

        [Fact]
        public async Task Exchange_OfADigitalCertificate_AsksOnlyForTheEmail()
        {
            var app = Tab.Start(baseUrl, "maria.lopez", "Lideres2026");
            var before = await Balance();

            // The certificate of $250 (2,500 points), of the app's digital-certificate category.
            var exchange = CheckOut((5105, 1)).ViewModel;
            Assert.True(exchange.ShowEmail);
            Assert.Equal("maria.lopez@correo.example", exchange.Email);
            Assert.False(exchange.ShowAddress);
            Assert.False(exchange.References.Show);

            AppHost.OnMain(() => exchange.RedeemPrizeCommand.Execute(null));
            Tab.Until(() => AppHost.ShownPage(app) is SuccessExchangePage);

            var success = Assert.IsType<SuccessExchangePage>(AppHost.ShownPage(app));
            Assert.True(success.FindByName<Label>("success").IsVisible);
            Assert.Equal(before - 2500, await Balance());
        }

        [Fact]
        public async Task Exchange_OverTheBalance_RedeemsOnlyTheUnitsThePointsCover()
        {
            // rosa.martinez has 5,310 points: the scale (6,800) is out of reach, and of two
            // speakers (3,500 each) only the first is covered.
            var app = Tab.Start(baseUrl, "rosa.martinez", "Lideres2026");
            Assert.Equal(5310, await Balance());
            var exchange = CheckOut((5103, 1), (5101, 2)).ViewModel;
            Assert.Equal(new[] { (5103L, 1), (5101L, 2) }, Cart.Current.Items.Select(it => (it.Prize.Id, it.Quantity)));

            AppHost.OnMain(() => exchange.RedeemPrizeCommand.Execute(null));
            Tab.Until(() => AppHost.ShownPage(app) is SuccessExchangePage);

            var success = Assert.IsType<SuccessExchangePage>(AppHost.ShownPage(app));
            Assert.True(success.FindByName<Label>("success_with_issue").IsVisible);
            Assert.False(success.FindByName<Label>("success").IsVisible);
            Assert.Equal(5310 - 3500, await Balance());
            Assert.Equal(5310 - 3500, CustomerProfile.Instance.Points);
        }
    }
}
