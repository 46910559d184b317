/*
 * Keeps the Goals tab's period label in step with MyPointsHolder, which holds the selected period
 * that the Goals pages read. Init loads the holder's default period. The picker modal gets this
 * view model as its Interface, and ApplyPeriod clears the holder's data, sets the chosen period
 * and refreshes the label. The four page commands only push pages onto the Goals navigation stack,
 * so each page shows whatever period the holder has when it opens.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ElsaZa.Common;
using ElsaZa.Models;
using ElsaZa.Views.Goals;
using ElsaZa.Views.Templates.Modal;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Goals
{
    /// <summary>
    /// The Goals tab: the period its pages show (kept in MyPointsHolder, as My Points keeps it),
    /// the period picker, and the monthly goal, monthly evaluation, portfolio and transactions
    /// pages.
    /// </summary>
    public class GoalsViewModel : BaseViewModel, PeriodPickerProtocol
    {
        private string period;
        public string Period
        {
            get => period;
            set => SetProperty(ref period, value);
        }

        public ICommand PeriodCommand { get; }
        public ICommand MonthlyGoalCommand { get; }
        public ICommand MonthlyEvaluationCommand { get; }
        public ICommand PortfolioCommand { get; }
        public ICommand TransactionsCommand { get; }

        public GoalsViewModel()
        {
            PeriodCommand = new Command(async () =>
            {
                // With no period loaded the pickers start empty.
                int.TryParse(MyPointsHolder.Shared.GetCurrentYear, out var year);
                int.TryParse(MyPointsHolder.Shared.GetCurrentMonthNumber, out var month);
                // Interface = this lets the modal hand the chosen year and month back through
                // ApplyPeriod.
                await Application.Current.MainPage.Navigation.PushModalAsync(new PeriodModalPage(year, month) { Interface = this });
            });
            MonthlyGoalCommand = new Command(async () => await NavigationHolder.Shared.GoalsNavigation.PushAsync(new MonthlyGoalPage()));
            MonthlyEvaluationCommand = new Command(async () => await NavigationHolder.Shared.GoalsNavigation.PushAsync(new MonthlyEvaluationPage()));
            PortfolioCommand = new Command(async () => await NavigationHolder.Shared.GoalsNavigation.PushAsync(new PortfolioPage()));
            TransactionsCommand = new Command(async () => await NavigationHolder.Shared.GoalsNavigation.PushAsync(new TransactionsPage()));
        }

        /// <summary>
        /// Loads the period shown (the current one until another is chosen).
        /// </summary>
        public async Task Init()
        {
            IsBusy = true;
            // ShowPeriod runs only after this await, so the label reads the period the holder has
            // just set.
            await MyPointsHolder.Shared.SetPeriod();
            ShowPeriod();
            IsBusy = false;
        }

        public async Task ApplyPeriod(string year, string month, string periodId)
        {
            IsBusy = true;
            MyPointsHolder.Shared.ClearData(false);
            // The period code is the year and month strings joined with no separator. When
            // SetPeriod reports false, a toast is shown, but the label is still refreshed from
            // whatever period the holder then keeps.
            if (!await MyPointsHolder.Shared.SetPeriod($"{year}{month}"))
            {
                ShowToastModal("Metas", "Periodo no disponible", ToastModal.Type.ERROR);
            }
            ShowPeriod();
            IsBusy = false;
        }

        private void ShowPeriod()
        {
            // The label is the holder's month name followed by its year.
            Period = $"{MyPointsHolder.Shared.GetCurrentMonth} {MyPointsHolder.Shared.GetCurrentYear}";
        }
    }
}
