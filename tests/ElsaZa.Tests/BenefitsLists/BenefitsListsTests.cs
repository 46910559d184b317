/*
 * Walks the lists reached from the Benefits home for one customer: exchanged prizes with their two
 * tabs, paging and rating, prizes pending a review, objective prizes edited through their modal,
 * and promotions. Each test starts the app from a fresh install with a saved log-in, reloads the
 * wish list and runs home.Init, so the counts and lists the tests read are filled before the first
 * tap. Commands run on the main thread through AppHost, and the page reached is read from the
 * Benefits tab's stack or the modal stack.
 */
using ElsaZa.Host;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Models.Profile;
using Tab = ElsaZa.Tests.Benefits.Tab;
using ElsaZa.ViewModels;
using ElsaZa.ViewModels.Benefits;
using ElsaZa.Views.Benefits;
using ElsaZa.Views.PrizeCatalog;
using Xamarin.Forms;

namespace ElsaZa.Tests.BenefitsLists
{
    /// <summary>
    /// The lists the Benefits home links to, for a líder (maria.lopez) against the back-end
    /// stand-in: redeemed prizes, prizes waiting for a review, objective prizes and promotions.
    /// </summary>
    public class BenefitsListsTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// Read in the field initializer, which runs before the constructor starts the app, so the
        /// tests rely on BenefitsViewModel.Shared being the same object after the start.
        /// </summary>
        private readonly BenefitsViewModel home = BenefitsViewModel.Shared;

        public BenefitsListsTests(StandInFixture server)
        {
            Tab.Start(server.BaseUrl, "maria.lopez", "Lideres2026");
            // The catalog's pull to refresh: the wish list as the server has it.
            AppHost.OnMainAsync(() => CustomerProfile.Instance.GetBenefitsPrizes(false)).Wait();
            AppHost.OnMainAsync(() => home.Init()).Wait();
        }

        /// <summary>
        /// LastOrDefault turns an empty modal stack into a failed type check on null instead of an
        /// exception from Last.
        /// </summary>
        private static ReviewPrizePage ShownReview()
        {
            return Assert.IsType<ReviewPrizePage>(Application.Current.MainPage.Navigation.ModalStack.LastOrDefault());
        }

        [Fact]
        public async Task Exchanged_ListsBothTabs_StopsPagingAtTheEnd_AndADeliveredPrizeIsRated()
        {
            AppHost.OnMain(() => home.PrizesExchangedCommand.Execute(null));
            var page = Tab.Top<PrizesExchangedPage>();
            var exchanged = page.ViewModel;
            // The visible CollectionView tells which tab is on screen, and the in-process tab is
            // the one shown on opening.
            Assert.Same(exchanged.InProcessPrizesList, Tab.Find<CollectionView>(page, it => it.IsVisible).ItemsSource);

            var inProcess = Assert.Single(exchanged.InProcessPrizesList);
            Assert.Equal((5101L, "CJ-66120", 3500.0), (inProcess.Prize.Id, inProcess.Code, inProcess.Points));
            Assert.Equal(new long[] { 5101, 5102 }, exchanged.CompletedPrizesList.Select(it => it.Prize.Id));
            Assert.Equal(new DateTime(2026, 10, 20, 10, 0, 0), exchanged.CompletedPrizesList[1].TrackingSend.ShippingDate);

            // The end of each list asks for the next page: none is left, so paging stops and nothing repeats.
            AppHost.OnMain(() => exchanged.ItemTresholdReachedInProcessCommand.Execute(null));
            AppHost.OnMain(() => exchanged.ItemTresholdReachedCompleteCommand.Execute(null));
            // Both thresholds at -1 mark that the view model stopped asking for pages, and the
            // unchanged counts show that nothing was appended.
            Assert.Equal((-1, -1), (exchanged.ItemTresholdInProcess, exchanged.ItemTresholdComplete));
            Assert.Single(exchanged.InProcessPrizesList);
            Assert.Equal(2, exchanged.CompletedPrizesList.Count);

            // A prize still on its way (no review data either) cannot be rated: no "CALIFICAR".
            AppHost.OnMain(() => exchanged.DetailCommand.Execute(inProcess));
            Assert.Same(inProcess, Tab.Top<PrizeExchangedDetailPage>().ViewModel.Prize);
            Assert.False(Tab.Find<Button>(Tab.Top<PrizeExchangedDetailPage>(), it => it.Text == "CALIFICAR").IsVisible);
            // Back to the exchanged list before switching it to the completed tab.
            await AppHost.OnMainAsync(() => Common.NavigationHolder.Shared.BenefitsNavigation.PopAsync());

            Tab.Tap(page, "COMPLETADOS");
            Assert.Same(exchanged.CompletedPrizesList, Tab.Find<CollectionView>(page, it => it.IsVisible).ItemsSource);
            // Index 1 is the prize whose shipping was checked above, and its review data lets it
            // be rated.
            AppHost.OnMain(() => exchanged.DetailCommand.Execute(exchanged.CompletedPrizesList[1]));
            var detail = Tab.Top<PrizeExchangedDetailPage>().ViewModel;
            Assert.True(detail.Prize.Review.UseReview);

            AppHost.OnMain(() => detail.ReviewCommand.Execute(null));
            var review = ShownReview();
            // The review carries the exchange's movement id along with the prize id.
            Assert.Equal((5102L, 9000940L), (review.ViewModel.Prize.Id, review.ViewModel.Prize.MovementId));
            AppHost.OnMain(() =>
            {
                review.ViewModel.Stars = 4;
                review.ViewModel.Review.Value = "Muy buena licuadora";
            });
            AppHost.OnMain(() => review.ViewModel.SendCommand.Execute(null));

            Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
            // The detail's own prize holds the new rating once the review is sent, without the
            // detail being reopened.
            Assert.Equal(4, detail.Prize.Review.StarRate);
            Assert.Equal(("Evaluación correcta", "Gracias por sus comentarios"), AppHost.Toast(detail.BaseContainer));
        }

        [Fact]
        public void ForReview_ListsThePendingPrize_AndARatedPrizeLeavesTheList()
        {
            // Init counted the one prize waiting for a review.
            Assert.Equal(1, home.PendingForReview);
            AppHost.OnMain(() => home.PrizesForReviewCommand.Execute(null));
            var forReview = Tab.Top<PrizesForReviewPage>().ViewModel;
            var prize = Assert.Single(forReview.Prizes);
            Assert.Equal((5102L, "Licuadora de 10 velocidades"), (prize.Id, prize.Title));

            AppHost.OnMain(() => forReview.ReviewCommand.Execute(prize));
            var review = ShownReview();
            Assert.Same(prize, review.ViewModel.Prize);
            AppHost.OnMain(() => review.ViewModel.Stars = 5);
            AppHost.OnMain(() => review.ViewModel.SendCommand.Execute(null));

            Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
            // Rating takes the prize out of the open list's collection in place.
            Assert.Empty(forReview.Prizes);
            Assert.Equal(("Evaluación correcta", "Gracias por sus comentarios"), AppHost.Toast(forReview.BaseContainer));
        }

        [Fact]
        public async Task Objective_APrizeIsRemoved_AndOneAddedFromTheCatalogShowsOnReturn()
        {
            Assert.Equal(new long[] { 5103, 5108 }, home.ObjectivePrizesList.Select(it => it.Id));
            AppHost.OnMain(() => home.ObjetivePrizesCommand.Execute(null));
            var page = Tab.Top<ObjectivePrizesPage>();
            Assert.Equal(new long[] { 5103, 5108 }, page.ViewModel.ObjectivePrizesList.Select(it => it.Id));

            Tab.Tap(page, "EDITAR MIS PREMIOS OBJETIVO");
            var modal = Assert.IsType<ObjectivePrizesModalPage>(Application.Current.MainPage.Navigation.ModalStack.Last());
            Assert.Equal(new long[] { 5103, 5108 }, modal.ViewModel.ObjectivePrizesList.Select(it => it.Id));

            // "Quitar" on the báscula's row (the row as the list builds it from its template).
            var list = Tab.Find<CollectionView>(modal);
            // The row is built from the list's ItemTemplate and bound by hand to the first prize,
            // so its Quitar button carries the same command and parameter a shown row would.
            var row = Phone.Run(() => (View)list.ItemTemplate.CreateContent());
            AppHost.OnMain(() => row.BindingContext = modal.ViewModel.ObjectivePrizesList[0]);
            var remove = Tab.Find<Button>(row, it => it.Text == "Quitar");
            AppHost.OnMain(() => remove.Command.Execute(remove.CommandParameter));
            // The removal reaches the wish list holder, both view models' lists and the catalog's
            // copy of the prize, whose wish-list flag is cleared.
            Assert.Equal(new long[] { 5108 }, WishListHolder.Instance.PrizesList.Select(it => it.Id));
            Assert.Equal(new long[] { 5108 }, modal.ViewModel.ObjectivePrizesList.Select(it => it.Id));
            Assert.Equal(new long[] { 5108 }, page.ViewModel.ObjectivePrizesList.Select(it => it.Id));
            Assert.False(PrizesHolder.Instance.PrizesComplete.Single(it => it.Id == 5103).IsWishList);

            Tab.Tap(modal, "AGREGAR MÁS PREMIOS");
            Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
            var catalog = Tab.Top<PrizesPage>().ViewModel;
            var detail = Tab.OpenDetail(catalog, 5102);
            AppHost.OnMain(() => detail.AddToWishListCommand.Execute(null));

            // Two pops, first the prize's detail and then the catalog, leave the objective page
            // that was open before.
            await AppHost.OnMainAsync(() => Common.NavigationHolder.Shared.BenefitsNavigation.PopAsync());
            await AppHost.OnMainAsync(() => Common.NavigationHolder.Shared.BenefitsNavigation.PopAsync());
            Assert.Same(page, Tab.Top<ObjectivePrizesPage>());
            // The added prize comes after the one already kept.
            Assert.Equal(new long[] { 5108, 5102 }, page.ViewModel.ObjectivePrizesList.Select(it => it.Id));
        }

        [Fact]
        public void Promotions_ListsThePromotionsOfTheCustomer()
        {
            AppHost.OnMain(() => home.PromotionsCommand.Execute(null));
            var page = Tab.Top<PromotionsPage>();

            var list = Tab.Find<CollectionView>(page);
            // ItemsSource is read as a plain sequence and cast to the promotion model the list
            // binds.
            var promotions = ((IEnumerable<object>)list.ItemsSource).Cast<global::WSClient.Model.Promotion>().ToList();
            Assert.Equal(new long[] { 7711, 7720 }, promotions.Select(it => it.Id));
            Assert.Equal("Doble de puntos en hidratación", promotions[1].Description);
            Assert.StartsWith("Durante diciembre", promotions[1].FullText);
        }
    }
}
