using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ElsaZa.Extensions;
using ElsaZa.Models;
using ElsaZa.Models.Goals;
using ElsaZa.Views.Templates.Modal;
using WSClient;
using WSClient.CustomerArea.Request;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Goals
{
    /// <summary>
    /// The purchases (sales, kind 2) of the period shown in the Goals tab, newest first, 20
    /// movements a page: one line per product category of each purchase, with its points and
    /// amount.
    /// </summary>
    public class TransactionsViewModel : GoalsListViewModel
    {
        private const int SHIFT = 20;
        private int initLimit;

        public RangeObservableCollection<Transaction> Transactions { get; } = new RangeObservableCollection<Transaction>();

        public TransactionsViewModel()
        {
            ReloadCommand = new Command(async () =>
            {
                initLimit = 0;
                ItemTreshold = 1;
                await Load(true);
                IsRefreshing = false;
            });
            ItemTresholdReachedCommand = new Command(async () => await Load(false));

            ReloadCommand.Execute(null);
        }

        /// <summary>
        /// Reads the next page; the first page replaces the list. Past the last record the
        /// threshold is switched off (-1), so the list stops asking.
        /// </summary>
        private async Task Load(bool first)
        {
            if (IsBusy) return;
            IsBusy = true;

            var response = await new GetMovementsRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                PeriodId = MyPointsHolder.Shared.CurrentPeriod?.PeriodId,
                Kind = 2,
                ShowMovements = true,
                Pagination = new bravovan.Model.Pagination
                {
                    InitLimit = initLimit,
                    RowCount = SHIFT,
                    Orders = new List<bravovan.Model.Order> { new bravovan.Model.Order { ColumnName = "MOVEMENT_LOCAL_DATE", Criterial = false } }
                }
            }.Send();

            if (!response.Success)
            {
                ShowToastModal("Transacciones", response.Message, ToastModal.Type.ERROR);
                IsBusy = false;
                return;
            }

            initLimit += SHIFT;
            if (response.Pagination == null || response.Pagination.RecordsTotal <= initLimit)
            {
                ItemTreshold = -1;
            }

            if (first)
            {
                Transactions.Clear();
            }
            Transactions.AddRange(response.Movements.SelectMany(it => it.Movement).SelectMany(movement =>
                movement.Products.GroupBy(it => it.Category).Select(category => new Transaction
                {
                    CategoryName = category.Key,
                    Points = category.Sum(it => it.ChargedPoints),
                    Amount = category.Sum(it => it.Cost),
                    Date = movement.LocalTime
                })));
            IsBusy = false;
        }
    }
}
