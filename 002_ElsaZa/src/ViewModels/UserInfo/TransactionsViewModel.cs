/*
 * Lists the customer's point movements in pages of 20, with pull-to-refresh, loading more when the
 * list's threshold is reached, and filtering by movement kind. The fetched movements and the
 * paging offset are kept in static fields, so every instance shares them and a new screen reuses
 * the cached list. SearchTransactions is the only method that fetches: it requests the page at
 * initLimit, advances the offset and appends the converted results to MovementList. Init,
 * RefreshList and ApplyFilter copy MovementList into the bound Transactions collection, while
 * ItemsTresholdReached appends only the newly fetched page.
 */
using ElsaZa.Extensions;
using ElsaZa.Models.Movements;
using ElsaZa.Views.MyAccount;
using System.Collections.Generic;
using System.Windows.Input;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using Xamarin.Forms;
using ElsaZa.Configuration;
using WSClient.Model;
using System.Threading.Tasks;
using Movement = ElsaZa.Models.Movements.Movement;
using ElsaZa.Views.Templates.Modal;

namespace ElsaZa.ViewModels.UserInfo
{
    public class TransactionsViewModel : BaseViewModel, TransactionFilterProtocol
    {
        #region Internal properties

        /// <summary>
        /// Movement kind used as the filter; 0 means no Kind is set on the request.
        /// </summary>
        public long MovementId { get; set; }

        private int _itemTreshold;
        private Constraint _headerPositionY = Constraint.Constant(0);
        private static short SHIFT = 20;
        /// <summary>
        /// Paging offset, static and shared with MovementList. It must return to 0 whenever
        /// MovementList is cleared, or the next fetch would skip rows.
        /// </summary>
        private static short initLimit = 0;

        #endregion


        #region Acceso Publico

        public RangeObservableCollection<Movement> Transactions { get; set; } = new RangeObservableCollection<Movement>();
        public static List<Movement> MovementList { get; set; } = new List<Movement>();

        public Constraint HeaderPositionY
        {
            get => _headerPositionY;
            set
            {
                _headerPositionY = value;
                OnPropertyChanged();
            }
        }

        public int ItemTreshold
        {
            get => _itemTreshold;
            set
            {
                _itemTreshold = value;
                OnPropertyChanged();
            }
        }

        bool isRefreshing;
        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                isRefreshing = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region ICommands

        public ICommand ReloadCommand { get; }
        public ICommand ItemTresholdReachedCommand { get; }
        public ICommand ShowFilterCommand { get; }

        #endregion

        #region Public methods

        public TransactionsViewModel()
        {
            // Threshold 1 enables loading more items; SearchTransactions sets it to -1 once all
            // records have been fetched.
            ItemTreshold = 1;
            ReloadCommand = new Command(RefreshList);
            ItemTresholdReachedCommand = new Command(ItemsTresholdReached);
            ShowFilterCommand = new Command(async () =>
            {
                if (IsBusy) return;

                IsBusy = true;
                await Xamarin.Forms.Application.Current.MainPage.Navigation.
                    PushModalAsync(new TransactionsFilterPage
                    {
                        Interface = this,
                        MovementId = MovementId
                    });
                IsBusy = false;
            });
        }

        public async void Init()
        {
            IsBusy = true;

            // A non-empty static cache from an earlier instance is shown without calling the
            // server.
            if (MovementList.Count == 0)
            {
                await SearchTransactions();
            }

            Transactions.Clear();
            Transactions.AddRange(MovementList);
            IsBusy = false;
        }

        public async void RefreshList()
        {
            if (IsBusy)
            {
                // A refresh requested while busy is cancelled, and the spinner is turned off.
                IsRefreshing = false;
                return;
            }

            IsBusy = true;

            MovementList.Clear();
            // Clears the cache and resets the offset together so the reload starts from the first
            // page.
            ViewModels.UserInfo.TransactionsViewModel.initLimit = 0;

            await SearchTransactions();

            Transactions.Clear();
            Transactions.AddRange(MovementList);

            IsRefreshing = false;
            IsBusy = false;
        }

        public async Task<List<Movement>> SearchTransactions()
        {
            if(initLimit == 0)
            {
                ItemTreshold = 1;
            }
            var request = new GetMovementsRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                ShowMovements = true,
                Pagination = new bravovan.Model.Pagination { InitLimit = initLimit, RowCount = SHIFT, Orders = new List<bravovan.Model.Order> { new bravovan.Model.Order() { ColumnName = "MOVEMENT_LOCAL_DATE", Criterial = false } } }
            };

            if (MovementId != 0)
            {
                request.Kind = (int?)MovementId;
            }

            var response = await request.Send();
            if (response.AnswerCode != 0)
            {
                ShowToastModal("", response.Message, ToastModal.Type.ERROR);
                // On failure the offset is not advanced, so the next call asks for the same page
                // again.
                return new List<Movement>();
            }

            initLimit += SHIFT;
            // With RecordsTotal 45, offsets after each call are 20, 40 and then 60; only the third
            // call sets the threshold to -1. A null RecordsTotal makes the comparison false.
            if(response.Pagination.RecordsTotal < initLimit)
            {
                ItemTreshold = -1;
            }

            var movs = new List<Movement>();
            foreach (var movement in response.Movements)
            {
                foreach (var m in movement.Movement)
                {
                    // Only movements whose Kind is a key in MovementDictionary.Map are kept; all
                    // others are skipped.
                    if (bravovan.WSClient.MovementDictionary.Map.ContainsKey(m.Kind))
                    {
                        var mov = new Movement
                        {
                            PointCharge = (int)m.ChargedPoints,
                            DischargedPoints = (int)m.DischargedPoints,
                            Date = m.LocalTime,
                            Description = m.MovementDescription
                        };
                        movs.Add(mov);
                    }
                }
            }

            MovementList.AddRange(movs);
            return movs;
        }

        async void ItemsTresholdReached()
        {
            if (IsBusy) return;

            IsBusy = true;
            
            // Appends only the new page, because the earlier rows are already in Transactions.
            Transactions.AddRange(await SearchTransactions());

            IsBusy = false;
        }

        #endregion

        /// <summary>
        /// Clears the shared cache and offset so the next Init fetches again from the first page.
        /// </summary>
        public static void ReInitStatus()
        {
            MovementList?.Clear();
            initLimit = 0;
        }

        public async void ApplyFilter(long movementId)
        {
            // The filter is stored before the reload, so this fetch and later pages use the new
            // kind.
            this.MovementId = movementId;
            IsBusy = true;

            MovementList.Clear();
            ViewModels.UserInfo.TransactionsViewModel.initLimit = 0;

            await SearchTransactions();

            Transactions.Clear();
            Transactions.AddRange(MovementList);

            IsRefreshing = false;
            IsBusy = false;
        }
    }
}
