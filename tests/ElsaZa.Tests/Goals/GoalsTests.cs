using ElsaZa.Common;
using ElsaZa.Controls;
using ElsaZa.Host;
using ElsaZa.Models;
using ElsaZa.Models.Profile;
using ElsaZa.Session;
using ElsaZa.Views;
using ElsaZa.Views.Goals;
using ElsaZa.ViewModels.Goals;
using Xamarin.Forms;

namespace ElsaZa.Tests.Goals
{
    /// <summary>
    /// The Goals tab of a líder, against the back-end stand-in: the root page, the period picker
    /// and the four goal pages it opens.
    /// </summary>
    public class GoalsTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// The app launched signed in; tests read its shown page to tell modals apart from the main
        /// page.
        /// </summary>
        private readonly global::ElsaZa.App app;
        /// <summary>
        /// Root page of the Metas tab; its view model holds the period shown and the commands that
        /// open the goal pages.
        /// </summary>
        private readonly GoalsPage root;

        public GoalsTests(StandInFixture server)
        {
            // A fresh install and a first launch give an app to sign in from. The token is set on
            // the main thread, and the second launch starts on the main page with that session.
            AppHost.Install();
            AppHost.Launch(server.BaseUrl);
            AppHost.OnMainAsync(() => Principal.Shared.SetToken("maria.lopez", "Lideres2026")).Wait();
            app = AppHost.Launch(server.BaseUrl);

            var main = Assert.IsType<MainPage>(AppHost.ShownPage(app));
            // The tab is picked by its title among the main page's navigation pages; Single fails
            // if there is none or more than one.
            var tab = main.Children.OfType<NavigationPage>().Single(it => it.Title == "Metas");
            root = Assert.IsType<GoalsPage>(tab.RootPage);
            // The period shown is kept across the tests' apps: start each at the current one, as
            // a new process does; then "Metas" is tapped.
            MyPointsHolder.Shared.ClearData(true);
            // Makes Metas the current tab, as tapping it does; only after that is the root's
            // period awaited.
            AppHost.OnMain(() => main.CurrentPage = tab);
            // Fails the test if no period is set within the wait's limit.
            WaitFor(() => root.ViewModel.Period != null);
        }

        /// <summary>
        /// Runs a command of the root page as its tap does and returns the page pushed on the tab.
        /// </summary>
        private T Open<T>(System.Windows.Input.ICommand command) where T : Page
        {
            AppHost.OnMain(() => command.Execute(null));
            // The stack is read on the phone's thread, and its last entry is the page the command
            // pushed.
            return Assert.IsType<T>(Phone.Run(() => NavigationHolder.Shared.GoalsNavigation.NavigationStack.Last()));
        }

        private static string Heading(Page page)
        {
            // The title label inside the page's base layout, read on the phone's thread.
            return Phone.Run(() => page.FindByName<BaseLayout>("baseLayout").FindByName<Label>("title").Text);
        }

        private static void Tap(Page page, string text)
        {
            // Finds the link button with that text anywhere in the page's logical tree and raises
            // its click through the button controller. Single fails on no match or a duplicate
            // text.
            AppHost.OnMain(() => ((IButtonController)All(page).OfType<LinkButton>().Single(it => it.Text == text)).SendClicked());
        }

        private static IEnumerable<Element> All(Element element)
        {
            // Depth-first walk: the element itself, then each logical child's subtree in order.
            return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(All));
        }

        private static void WaitFor(Func<bool> done)
        {
            // Polls every 50 ms up to 200 times, about 10 seconds, and stops as soon as the
            // condition holds.
            for (var i = 0; i < 200 && !done(); i++)
            {
                Thread.Sleep(50);
            }
            // After polling, AppHost.Settle runs and the condition is asserted once more, so a
            // wait that timed out fails the test.
            AppHost.Settle();
            Assert.True(done());
        }

        [Fact]
        public void MonthlyGoal_ShowsTheGoalsByLineAndTheBillingTargetOfThePeriodShown()
        {
            // October, as the period picker applies it: the profile holds November's target.
            AppHost.OnMainAsync(() => root.ViewModel.ApplyPeriod("2026", "10", "310")).Wait();

            var page = Open<MonthlyGoalPage>(root.ViewModel.MonthlyGoalCommand);
            Assert.Equal("Meta Mensual", Heading(page));
            var vm = page.ViewModel;
            WaitFor(() => !vm.BusyLevelAndGoal && vm.Goals.Count == 3 && CustomerProfile.Instance.BillingDataMonthly.TotalMoneyInPeriod == 46890);

            Assert.Equal(new[] { "Refrescos", "Hidratación", "Nutrición" }, vm.Goals.Select(it => it.Name));
            var drinks = vm.Goals[0];
            Assert.Equal((12d, 216d, 8.64, 0.5f), (drinks.Amount, drinks.Points, drinks.Percentaje, drinks.Equivalent));
            Assert.Equal(252, vm.PointsByPurchase);
            var billing = CustomerProfile.Instance.BillingDataMonthly;
            // 104.2 matches the total 46890 against the 45000 target (46890 / 45000 = 1.042).
            Assert.Equal((45000d, 104.2, 1d), (billing.BillingTarget, billing.AdvancePercentPeriod, billing.Percent));
            // The header bound to the profile shows it.
            Assert.Contains(string.Format("${0:#,##0.00}", 46890d), Phone.Run(() => All(page).OfType<Label>().Select(it => it.Text).ToList()));
        }

        [Fact]
        public void MonthlyEvaluation_ShowsTheEvaluationsOfThePeriodAndTheirScore()
        {
            var page = Open<MonthlyEvaluationPage>(root.ViewModel.MonthlyEvaluationCommand);
            Assert.Equal("Evaluación Mensual", Heading(page));
            var vm = page.ViewModel;
            WaitFor(() => !vm.BusyEvaluation && vm.Evaluations.Count == 4);

            Assert.Equal("Noviembre", vm.CurrentMonth);
            // Unforgivables 3 x 0.5 (its promotion's kind-68 prize), cooler filling 3, cooler
            // respect 2, food platforms 0.5 (code 127 only).
            Assert.Equal(new[] { 1.5, 3, 2, 0.5 }, vm.Evaluations.Select(it => it.Value));
            // 7 is the sum 1.5 + 3 + 2 + 0.5, compared to three decimal places.
            Assert.Equal(7, vm.Score, 3);
        }

        [Fact]
        public void PeriodPicker_AppliesTheChosenPeriodToTheTab()
        {
            // Each test starts on the current period, because the constructor reset the holder.
            Assert.Equal("Noviembre 2026", root.ViewModel.Period);

            AppHost.OnMain(() => root.ViewModel.PeriodCommand.Execute(null));
            var picker = Assert.IsType<PeriodModalPage>(AppHost.ShownPage(app));
            // The picker opens on the year and month being shown.
            Assert.Equal(2026L, picker.ViewModel.Years.Value.GetSelectedId());
            Assert.Equal(11L, picker.ViewModel.Months.Value.GetSelectedId());

            // Month 10 is chosen through its option, as the picker's list does it.
            picker.ViewModel.Months.Value = picker.ViewModel.Months.Options.Single(it => it.GetSelectedId() == 10);
            Tap(picker, "Aplicar");

            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            Assert.Equal("Octubre 2026", root.ViewModel.Period);
            Assert.Equal(310L, MyPointsHolder.Shared.CurrentPeriod.PeriodId);
        }

        [Fact]
        public void PeriodPicker_NoMonthChosen_AsksForItAndKeepsThePeriod()
        {
            var shown = root.ViewModel.Period;
            AppHost.OnMain(() => root.ViewModel.PeriodCommand.Execute(null));
            var picker = Assert.IsType<PeriodModalPage>(AppHost.ShownPage(app));

            // Clearing only the month leaves the year set, so only the month is marked as
            // required.
            picker.ViewModel.Months.Value = null;
            Tap(picker, "Aplicar");

            // The picker stays shown and the root keeps the period it had.
            Assert.Same(picker, AppHost.ShownPage(app));
            Assert.True(picker.ViewModel.Months.ShowRequired);
            Assert.False(picker.ViewModel.Years.ShowRequired);
            Assert.Equal(shown, root.ViewModel.Period);
        }

        [Fact]
        public void PeriodPicker_PeriodTheBackOfficeLacks_SaysSoAndStaysOpen()
        {
            AppHost.OnMain(() => root.ViewModel.PeriodCommand.Execute(null));
            var picker = Assert.IsType<PeriodModalPage>(AppHost.ShownPage(app));

            picker.ViewModel.Months.Value = picker.ViewModel.Months.Options.Single(it => it.GetSelectedId() == 1);
            Tap(picker, "Aplicar");

            Assert.Same(picker, AppHost.ShownPage(app));
            // The message comes as a toast in the modal's own container.
            Assert.Equal(("Metas", "Información no disponible"), AppHost.Toast(picker.ViewModel.BaseContainer));
            // The picker must not stay busy after the refused call.
            Assert.False(picker.ViewModel.IsBusy);
        }

        [Fact]
        public void Portfolio_ShowsTheUnforgivablesAndFiltersCompletedAndMissing()
        {
            var page = Open<PortfolioPage>(root.ViewModel.PortfolioCommand);
            Assert.Equal("Portafolio", Heading(page));
            var vm = page.ViewModel;
            // Waits for the load to end with its two groups.
            WaitFor(() => !vm.IsBusy && vm.Portfolios.Count == 2);

            // The cola was bought 24 times (its sku's purchases), 24 asked; the oat cookies never.
            var drinks = vm.Portfolios.Single(it => it.GroupName == "Bebidas");
            // The cola's group counts as bought and reads "Completado".
            Assert.True(drinks.Bought);
            Assert.Equal("Completado", drinks.Status);
            Assert.Equal(new[] { "https://loyalty.example/img/productos/cola600.png" }, drinks.Images);
            Assert.Equal("Faltante", vm.Portfolios.Single(it => it.GroupName == "Botanas").Status);

            // Each filter choice opens the filter modal again and applies it to the same list.
            AppHost.OnMain(() => vm.ShowFilterCommand.Execute(null));
            var filter = Assert.IsType<PortafolioFilterPage>(AppHost.ShownPage(app));
            filter.Filter.Value = filter.Filter.Options.Single(it => it.GetDescription() == "Completados");
            Tap(filter, "Aplicar");
            // "Completados" keeps only the bought group.
            Assert.Equal(new[] { "Bebidas" }, vm.Portfolios.Select(it => it.GroupName));

            AppHost.OnMain(() => vm.ShowFilterCommand.Execute(null));
            filter = Assert.IsType<PortafolioFilterPage>(AppHost.ShownPage(app));
            filter.Filter.Value = filter.Filter.Options.Single(it => it.GetDescription() == "Faltantes");
            Tap(filter, "Aplicar");
            // "Faltantes" keeps only the group that was never bought.
            Assert.Equal(new[] { "Botanas" }, vm.Portfolios.Select(it => it.GroupName));

            AppHost.OnMain(() => vm.ShowFilterCommand.Execute(null));
            // "Limpiar Filtros" brings both groups back and closes the modal.
            Tap(AppHost.ShownPage(app), "Limpiar Filtros");
            Assert.Equal(2, vm.Portfolios.Count);
            Assert.IsType<MainPage>(AppHost.ShownPage(app));
        }

        [Fact]
        public async Task Portfolio_AFailedCall_ShowsTheErrorToast()
        {
            // The stand-in refuses October's unforgivables.
            await AppHost.OnMainAsync(() => root.ViewModel.ApplyPeriod("2026", "10", "310"));

            var vm = Open<PortfolioPage>(root.ViewModel.PortfolioCommand).ViewModel;

            // Polls until a toast appears in the page's container.
            WaitFor(() => AppHost.Toast(vm.BaseContainer) != null);
            Assert.Equal(("Portafolio", "No fue posible consultar los imperdonables del periodo"), AppHost.Toast(vm.BaseContainer));
            // The failed call leaves the list empty.
            Assert.Empty(vm.Portfolios);
        }

        [Fact]
        public void Transactions_ListsThePurchasesByCategory()
        {
            var page = Open<TransactionsPage>(root.ViewModel.TransactionsCommand);
            Assert.Equal("Transacciones", Heading(page));
            var vm = page.ViewModel;
            // Waits for the load to end with at least one line.
            WaitFor(() => !vm.IsBusy && vm.Transactions.Count > 0);

            // The two sales of the data: one line per product category of each.
            Assert.Equal(new[] { "Refrescos", "Hidratación", "Nutrición" }, vm.Transactions.Select(it => it.CategoryName));
            var drinks = vm.Transactions[0];
            Assert.Equal(216, drinks.Points);
            Assert.Equal(2160, drinks.Amount);
            Assert.Equal(new DateTime(2026, 11, 28, 17, 45, 0), drinks.Date);
            // Every record is on the first page: the list asks for no more.
            Assert.Equal(-1, vm.ItemTreshold);
        }
    }
}
