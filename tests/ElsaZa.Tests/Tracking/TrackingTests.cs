/*
 * Signs a líder in, clears the stored points data and launches the app again. The Tracking tab's
 * root page is kept as the hub for every test. Tests read the hub's counts and take an evaluation
 * from the pending grid through five photos to sending and the success page. They also check that
 * sending without photos stays put, and load Mis Puntos for the current period and for a chosen
 * one. Views are read on the phone's thread and found by a depth-first walk of logical children.
 */
using ElsaZa.Common;
using ElsaZa.Models;
using ElsaZa.Session;
using ElsaZa.ViewModels.Tracking;
using ElsaZa.Views;
using ElsaZa.Views.Templates.Modal;
using ElsaZa.Views.Tracking;
using Xamarin.Forms;

namespace ElsaZa.Tests.Tracking
{
    /// <summary>
    /// The Tracking tab of a líder (maria.lopez) against the back-end stand-in: the hub, an
    /// evaluation sent with photos, and "Mis Puntos" with its period change.
    /// </summary>
    public class TrackingTests : IClassFixture<StandInFixture>
    {
        private readonly TrackingPage hub;

        public TrackingTests(StandInFixture server)
        {
            AppHost.Install();
            AppHost.Launch(server.BaseUrl);
            AppHost.OnMainAsync(() => Principal.Shared.SetToken("maria.lopez", "Lideres2026")).Wait();
            // Clears what the points holder kept, so a period chosen by one test does not carry
            // into the next.
            MyPointsHolder.Shared.ClearData(true);
            var app = AppHost.Launch(server.BaseUrl);
            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            // Tests push onto this root page and read whatever is newest through Top.
            hub = (TrackingPage)Stack[0];
        }

        /// <summary>
        /// The stack is copied into a list on the phone's thread, so callers can read it after the
        /// run returns.
        /// </summary>
        private static IReadOnlyList<Page> Stack => OnPhone(() => NavigationHolder.Shared.TrackingNavigation.NavigationStack.ToList());

        private static Page Top => Stack.Last();

        private static T OnPhone<T>(Func<T> work) => Host.Phone.Run(work);

        /// <summary>The views of a page, depth first.</summary>
        private static IEnumerable<Element> Views(Element element)
        {
            // Each child is yielded before its own children, which gives a pre-order walk over the
            // logical tree.
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var descendant in Views(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Single fails if no button, or more than one, carries that text.
        /// </summary>
        private static Button ButtonOf(Page page, string text) => OnPhone(() => Views(page).OfType<Button>().Single(it => it.Text == text));

        [Fact]
        public void Hub_ShowsPendingEvaluationsDaysLeftAndPointsExchanged()
        {
            var vm = hub.ViewModel;
            var today = DateTime.Now;

            Assert.Equal(1, vm.PendingEvaluations);
            Assert.Equal(new[] { "126" }, EvaluationViewModel.Shared.PendingEvaluationsList.Select(it => it.Code));
            Assert.Equal(new[] { "104", "103" }, EvaluationViewModel.Shared.CompletedEvaluationsList.Select(it => it.Code));
            // Days left count from today to the month's end: on the 10th of a 30-day month, 30 -
            // 10 gives 20.
            Assert.Equal(DateTime.DaysInMonth(today.Year, today.Month) - today.Day, vm.RemainingDays);
            // Prize redemptions (3500 + 2950); the sale in the shop where points are spent took none.
            Assert.Equal(6450, vm.PointsCharged);
            Assert.False(vm.BusyExchangePoints);
        }

        [Fact]
        public void EvaluationWithPhotos_SendsUpToFivePhotosAndShowsThem()
        {
            AppHost.OnMain(() => hub.ViewModel.EvaluationCommand.Execute(null));
            var evaluations = Assert.IsType<EvaluationPage>(Top);
            // Each tile is one evaluation: one pending and two completed, as in the hub's lists.
            var tiles = OnPhone(() => evaluations.FindByName<Grid>("pendingEvaluationGrid").Children.ToList());
            Assert.Single(tiles);
            Assert.Equal(2, OnPhone(() => evaluations.FindByName<Grid>("completedEvaluationGrid").Children.Count));

            // Executing the tile's tap command with its own parameter does what a tap would.
            var tap = (TapGestureRecognizer)tiles[0].GestureRecognizers[0];
            AppHost.OnMain(() => tap.Command.Execute(tap.CommandParameter));
            var addPhoto = Assert.IsType<AddPhotoPage>(Top);
            Assert.Equal("126", addPhoto.ViewModel.Evaluation.Code);

            AppHost.OnMain(() => addPhoto.ViewModel.TakePhotoCommand.Execute(null));
            var review = Assert.IsType<ReviewPhotoPage>(Top);
            Assert.Single(review.ViewModel.PhotosSource);
            // With 1 photo taken and 4 more added, the count reaches five and the add button turns
            // off.
            Assert.True(ButtonOf(review, "Agregar Foto").IsEnabled);
            for (var i = 0; i < 4; i++)
            {
                AppHost.OnMain(() => review.ViewModel.TakePhotoCommand.Execute(null));
            }
            Assert.Equal(5, review.ViewModel.PhotosSource.Count);
            Assert.False(ButtonOf(review, "Agregar Foto").IsEnabled);
            // Every photo must carry image data, not only an entry in the list.
            Assert.All(review.ViewModel.PhotosSource, it => Assert.NotEmpty(it.Data));

            AppHost.OnMain(() => review.ViewModel.SendCommand.Execute(null));

            var success = Assert.IsType<SuccessPhotoPage>(Top);
            // The success page receives the same photo list that was sent.
            Assert.Equal(review.ViewModel.PhotosSource, success.ViewModel.PhotosSource);
            // Back from the success page leads to the evaluations.
            Assert.Equal(new[] { typeof(TrackingPage), typeof(EvaluationPage), typeof(SuccessPhotoPage) }, Stack.Select(it => it.GetType()));

            // Showing one of the sent photos opens it in the viewer.
            AppHost.OnMain(() => success.ViewModel.ShowPhoto(success.ViewModel.PhotosSource[0]));
            Assert.IsType<PhotoViewerPage>(Top);
        }

        [Fact]
        public void SendingWithNoPhotoTaken_SendsNothing()
        {
            AppHost.OnMain(() => hub.ViewModel.EvaluationCommand.Execute(null));
            // Uses the first pending evaluation through the shared view model instead of tapping
            // its tile.
            var evaluation = EvaluationViewModel.Shared.PendingEvaluationsList[0];
            AppHost.OnMain(() => EvaluationViewModel.Shared.AddPhotoCommand.Execute(evaluation));
            AppHost.OnMain(() => ((AddPhotoPage)Top).ViewModel.TakePhotoCommand.Execute(null));
            var review = Assert.IsType<ReviewPhotoPage>(Top);

            // The photo's close mark takes it off again.
            AppHost.OnMain(() => review.ViewModel.PhotosSource.RemoveAt(0));
            Assert.Empty(review.ViewModel.PhotosSource);

            var send = ButtonOf(review, "Enviar");
            // With no photos, Enviar is disabled. A click forced through the button controller
            // must still leave the review page on top.
            Assert.False(send.IsEnabled);
            AppHost.OnMain(() => ((IButtonController)send).SendClicked());
            Assert.Same(review, Top);
        }

        [Fact]
        public void MyPoints_ShowsThePointsOfTheCurrentPeriod()
        {
            AppHost.OnMain(() => hub.ViewModel.MyPointsCommand.Execute(null));
            var vm = Assert.IsType<MyPointsPage>(Top).ViewModel;

            Assert.Equal("2026", vm.CurrentYear);
            Assert.Equal("Noviembre", vm.CurrentMonth);
            Assert.Equal("Nov", vm.CurrentMonthShort);
            // The period picker offers twelve options.
            Assert.Equal(12, vm.Period.Options.Count);
            // The unforgivables' portfolio counts its value times its kind-68 prize (3 x 0.5), the
            // food platforms only the codes with an amount (127: 0.5).
            Assert.Equal(new[] { ("Portafolio de imperdonables", 1.5, 3.0), ("Llenado Enfriador", 3.0, 3.0), ("Respeto del Enfriador", 2.0, 2.0), ("Plataformas Comidas", 0.5, 2.0) },
                vm.Evaluations.Select(it => (it.Description, it.Value, it.MaxValue)));
            Assert.Equal(new[] { ("Refrescos", 216.0, 12.0, 8.64), ("Hidratación", 36.0, 6.0, 7.2), ("Nutrición", 0.0, 0.0, 0.0) },
                vm.Goals.Select(it => (it.Name, it.Points, it.Amount, it.Percentaje)));
            Assert.Equal(252, vm.PointsByPurchase);
            Assert.Equal(120, vm.Shop10Points);
            // This is the same 6450 charged points the hub shows.
            Assert.Equal(6450, vm.ChargedPoints);
            // All three loads must have finished.
            Assert.False(vm.BusyEvaluation || vm.BusyLevelAndGoal || vm.BusyExchangePoints);
        }

        [Fact]
        public void MyPoints_PeriodChange_LoadsTheChosenPeriodOrSaysItIsNotAvailable()
        {
            AppHost.OnMain(() => hub.ViewModel.MyPointsCommand.Execute(null));
            var vm = ((MyPointsPage)Top).ViewModel;

            // October 2026 is one of the zone's periods (the back office's GetPeriods).
            AppHost.OnMain(() =>
            {
                // OfType skips options that are not PeriodPoints, and Single requires exactly one
                // match for the year and month.
                vm.Period.Value = vm.Period.Options.OfType<PeriodPoints>().Single(it => it.Year == 2026 && it.Month == 10);
                // The value is set before ChangePeriod in the same main-thread run, so the change
                // reads the chosen period.
                vm.ChangePeriod();
            });

            // ForeignId is the year followed by the two-digit month of the chosen period.
            Assert.Equal("202610", MyPointsHolder.Shared.CurrentPeriod.ForeignId);
            Assert.Equal("Octubre", vm.CurrentMonth);
            Assert.Equal("Oct", vm.CurrentMonthShort);
            Assert.Equal(12, vm.Period.Options.Count);
            Assert.Equal(4, vm.Evaluations.Count);
            Assert.Equal(10, ((PeriodPoints)vm.Period.Value).Month);

            // The current month has no period in the back office's list yet.
            AppHost.OnMain(() =>
            {
                // A failed change keeps the earlier period as current and shows a toast instead.
                vm.Period.Value = vm.Period.Options[0];
                vm.ChangePeriod();
            });

            Assert.Equal("202610", MyPointsHolder.Shared.CurrentPeriod.ForeignId);
            Assert.Equal(("Mis Puntos", "Periodo no disponible"), AppHost.Toast(vm.BaseContainer).Value);
        }
    }
}
