using bravovan.CustomerArea.Request;
using ElsaZa.Common;
using ElsaZa.Host;
using ElsaZa.Models.Profile;
using ElsaZa.StandIn;
using ElsaZa.Tests.Benefits;
using ElsaZa.ViewModels.PrizeCatalog;
using ElsaZa.Views;
using ElsaZa.Views.PrizeCatalog;
using ElsaZa.Views.Templates.Entry;
using WSClient;
using Xamarin.Forms;
using Tab = ElsaZa.Tests.Benefits.Tab;

namespace ElsaZa.Tests.Exchange
{
    /// <summary>
    /// Prizes with their own redemption page (gift card, phone recharge, services payment),
    /// opened from the prize's detail and run against the back-end stand-in, which takes the
    /// points on the exchange and gives them back when the back office cancels its movement.
    /// </summary>
    public class RedemptionTests : IClassFixture<StandInFixture>
    {
        private readonly string baseUrl;

        public RedemptionTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
        }

        /// <summary>
        /// The catalog, the prize's detail and its redeem button: the page the detail opens, which
        /// shows the prize.
        /// </summary>
        private static T Redeem<T>(long prizeId) where T : Xamarin.Forms.Page
        {
            // The button must read "CANJEAR" before its command runs, so a prize whose detail
            // shows another label fails here rather than at the next page.
            var detail = Tab.OpenDetail(Tab.OpenCatalog(), prizeId);
            Assert.Equal("CANJEAR", detail.TextRedeemButton);
            // Commands touch Xamarin.Forms pages, so they run on the main thread through
            // AppHost.OnMain.
            AppHost.OnMain(() => detail.AddToCartCommand.Execute(null));
            // The pushed page must be of the type the caller asks for, and a label carrying the
            // prize's name confirms it was opened for this prize.
            var page = Tab.Top<T>();
            Tab.Find<Xamarin.Forms.Label>(page, it => it.Text == detail.Prize.Name);
            return page;
        }

        private static async Task<long> Balance()
        {
            // Reads the balance from the customer-area service with the app's current session, not
            // from the app's profile, so tests can compare the two.
            return (long)(await new GetCustomerRQ { Session = await TokenResource.Instance.CustomerArea() }.Send()).Customer.Balance_points;
        }

        /// <summary>
        /// The last exchange the stand-in recorded for the prize.
        /// </summary>
        private static Dictionary<string, string> LastMovement(string prizeCode)
        {
            return SoapData.Movements.Where(it => it.Value["prizeCode"] == prizeCode).OrderBy(it => long.Parse(it.Key)).Last().Value;
        }

        /// <summary>
        /// "ACEPTAR" on the success page: back to the Benefits home.
        /// </summary>
        private static void Accept(global::ElsaZa.App app)
        {
            // The success page must be shown before its button is tapped; afterwards the main page
            // is back and the Benefits stack holds only its root.
            Tab.Tap(Assert.IsType<SuccessExchangePage>(AppHost.ShownPage(app)), "ACEPTAR");
            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            Assert.IsType<BenefitsPage>(Assert.Single(NavigationHolder.Shared.BenefitsNavigation.NavigationStack));
        }

        [Fact]
        public async Task GiftCard_IsIssuedAndMailed_AndThePointsLeaveTheBalance()
        {
            var app = Tab.Start(baseUrl, "maria.lopez", "Lideres2026");
            // Taken before any exchange, so each test checks only its own change in points.
            var before = await Balance();

            var page = Redeem<GiftCardPage>(5106);
            Tab.Tap(page, "CANJEAR");

            Assert.IsType<SuccessExchangePage>(AppHost.ShownPage(app));
            // The gift card costs 5000 points: a balance of 12000 must read 7000, both at the
            // service and in the profile the app refreshed.
            Assert.Equal(before - 5000, await Balance());
            Assert.Equal(before - 5000, CustomerProfile.Instance.Points);
            Accept(app);
        }

        [Fact]
        public async Task Recharge_ToAnotherNumber_AsksForTenDigits_ThenTopsItUp()
        {
            var app = Tab.Start(baseUrl, "maria.lopez", "Lideres2026");
            var before = await Balance();

            var page = Redeem<RechargePage>(5104);
            var recharge = page.ViewModel;
            // The recharge page starts with the customer's own number selected; the other-number
            // option is chosen before that number is typed.
            Assert.True(recharge.MySelectedNumber);
            AppHost.OnMain(() => recharge.OtherSelectedNumberCommand.Execute(null));
            // "55 1234" has six digits, short of the ten the test asks for, so the tap must only
            // mark the field and spend nothing.
            AppHost.OnMain(() => recharge.OtherNumber.Value = "55 1234");
            Tab.Tap(page, "CANJEAR");

            Assert.True(recharge.OtherNumber.ShowRequired);
            Assert.Equal(before, await Balance());

            // Typed with brackets, a space and a dash as a user would; its ten digits pass, and
            // the recharge goes through.
            AppHost.OnMain(() => recharge.OtherNumber.Value = "(55) 1234-9876");
            Tab.Tap(page, "CANJEAR");

            Assert.IsType<SuccessExchangePage>(AppHost.ShownPage(app));
            // The recharge costs 1000 points.
            Assert.Equal(before - 1000, await Balance());
            Assert.Equal(before - 1000, CustomerProfile.Instance.Points);
            Accept(app);
        }

        [Fact]
        public async Task ServicesPay_AsksForAValidAmount_ThenPaysTheReferenceTyped()
        {
            var app = Tab.Start(baseUrl, "maria.lopez", "Lideres2026");
            var before = await Balance();

            var page = Redeem<ServicesPayPage>(5107);
            var pay = page.ViewModel;
            // The amount's entry view holds the alert label whose text the checks below read.
            var amount = Tab.Find<EntryFormView>(page, it => it.Field == pay.Amount);
            Tab.Tap(page, "CANJEAR");
            // The label text is read on the phone's thread through Phone.Run.
            Assert.Equal("Este campo es obligatorio", Phone.Run(() => amount.FindByName<Label>("alertLabel").Text));

            // After the empty field, a word as the amount reads the number entry's own message.
            AppHost.OnMain(() => pay.Amount.Value = "trescientos");
            Tab.Tap(page, "CANJEAR");
            Assert.Equal("Valor no válido", Phone.Run(() => amount.FindByName<Label>("alertLabel").Text));
            // Neither invalid tap reached the exchange, so the balance is unchanged.
            Assert.Equal(before, await Balance());

            AppHost.OnMain(() =>
            {
                pay.ServiceNumber.Value = "012345678901";
                // Both fields are set in one main-thread call; the amount 300 costs 3000 points,
                // as the balance check below shows.
                pay.Amount.Value = "300";
            });
            Tab.Tap(page, "CANJEAR");

            Assert.IsType<SuccessExchangePage>(AppHost.ShownPage(app));
            Assert.Equal(before - 3000, await Balance());
            Accept(app);
        }

        [Fact]
        public async Task ServicesPay_TransferRefused_CancelsTheMovement_AndShowsTheFailure()
        {
            var app = Tab.Start(baseUrl, "maria.lopez", "Lideres2026");
            var before = await Balance();

            // The stand-in's transfer service refuses an amount of 99999 (no credit left).
            var page = Redeem<ServicesPayPage>(5107);
            var pay = page.ViewModel;
            AppHost.OnMain(() =>
            {
                pay.ServiceNumber.Value = "012345678901";
                pay.Amount.Value = "99999";
            });
            Tab.Tap(page, "CANJEAR");

            // The failure comes as a modal over the main page, so the shown page stays MainPage.
            var failed = Tab.Top<FailedExchangeModalPage>();
            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            // The exchange was recorded and then canceled, which is why the balance is back to its
            // earlier value.
            Assert.Equal("true", LastMovement("SER-0300")["canceled"]);
            Assert.Equal(before, await Balance());
            // The view model must not stay busy after the failure.
            Assert.False(pay.IsBusy);

            // Closing the modal leaves the Benefits tab on its root.
            Tab.Tap(failed, "ACEPTAR");
            Assert.IsType<BenefitsPage>(Assert.Single(NavigationHolder.Shared.BenefitsNavigation.NavigationStack));
        }

        [Fact]
        public async Task GiftCard_Refused_CancelsTheMovement_AndShowsTheProvidersMessage()
        {
            // The stand-in's gift-card service refuses rosa.martinez's account.
            var app = Tab.Start(baseUrl, "rosa.martinez", "Lideres2026");
            var before = await Balance();

            var page = Redeem<GiftCardPage>(5106);
            Tab.Tap(page, "CANJEAR");

            // On this refusal no page is pushed: the gift-card page stays on top, and the error
            // comes as a toast in its container.
            Assert.Same(page, NavigationHolder.Shared.BenefitsNavigation.NavigationStack.Last());
            Assert.Equal(("Ocurrió un error", "No se obtuvo ningún resultado con los datos proporcionados"), AppHost.Toast(page.ViewModel.BaseContainer));
            Assert.Equal("true", LastMovement("TRG-0500")["canceled"]);
            Assert.Equal(before, await Balance());
        }
    }
}
