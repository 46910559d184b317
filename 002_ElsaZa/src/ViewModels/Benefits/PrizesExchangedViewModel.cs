/*
 * Loads the user's exchanged prizes as two paged streams of SHIFT rows, one for prizes still in
 * process and one for completed ones, and appends each page to its own observable list. The
 * constructor starts GetPrizes, which fetches the first page of each stream one after the other
 * while IsBusy is set. Later pages come from the two threshold commands. Each command skips its
 * load while IsBusy is set, so loads never overlap. The ItemTreshold properties start at 1 and
 * become -1 once the server's record total falls below the offset; bound to a Xamarin.Forms
 * RemainingItemsThreshold, -1 stops further requests.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Threading.Tasks;
using Command = Xamarin.Forms.Command;
using ElsaZa.Common;
using ElsaZa.Extensions;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Views.Benefits;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.Model;

namespace ElsaZa.ViewModels.Benefits {
    public class PrizesExchangedViewModel : BaseViewModel {
        /// <summary>
        /// Page size: each request asks for this many rows, and each successful response advances
        /// the offset by the same amount.
        /// </summary>
        public const int SHIFT = 20;
        /// <summary>
        /// Row offsets for the next request of each stream. Nothing in this class resets them or
        /// clears the lists, so a second GetPrizes call appends later pages instead of reloading.
        /// </summary>
        public int initLimitInProcess = 0;
        public int initLimitComplete = 0;

       /// <summary>
       /// Raises a change notification on every set, even when the value is unchanged.
       /// </summary>
       public int ItemTresholdInProcess
        {
            get => _itemTresholdInProcess;
            set
            {
                _itemTresholdInProcess = value;
                OnPropertyChanged(nameof(ItemTresholdInProcess));
            }
        }

        public int ItemTresholdComplete
        {
            get => _itemTresholdComplete;
            set
            {
                _itemTresholdComplete = value;
                OnPropertyChanged(nameof(ItemTresholdComplete));
            }
        }

        public ICommand ItemTresholdReachedInProcessCommand { get; }
        public ICommand ItemTresholdReachedCompleteCommand { get; }

        public ObservableCollection<PrizeExchangePrize> InProcessPrizesList { get; set; }

        public ObservableCollection<PrizeExchangePrize> CompletedPrizesList { get; set; }

        private int _itemTresholdInProcess;
        private int _itemTresholdComplete;
        private short _selectedViewModelIndex;

        public short SelectedViewModelIndex {
            get => _selectedViewModelIndex;
            set {
                _selectedViewModelIndex = value;
                OnPropertyChanged(nameof(SelectedViewModelIndex));
            }
        }

        public Command DetailCommand { get; }

        /// <summary>
        /// GetPrizes is not awaited here, so construction finishes before the first pages arrive.
        /// </summary>
        public PrizesExchangedViewModel() {
            SelectedViewModelIndex = 0;
            InProcessPrizesList = new ObservableCollection<PrizeExchangePrize>();
            CompletedPrizesList = new ObservableCollection<PrizeExchangePrize>();

            DetailCommand = new Xamarin.Forms.Command<PrizeExchangePrize>(async p => await Detail(p));
            ItemTresholdReachedInProcessCommand = new Command(ItemsTresholdInProcessReached);
            ItemTresholdReachedCompleteCommand = new Command(ItemsTresholdCompleteReached);
            
            GetPrizes();
        }

        /// <summary>
        /// The two searches run in order, so the completed stream starts loading only after the
        /// in-process page has been added.
        /// </summary>
        public async void GetPrizes()
        {
            IsBusy = true;

            await SearchInProcessPrizes();

            await SearchCompletePrizes();

            IsBusy = false;
        }

        private async Task Detail(PrizeExchangePrize prize) {
            PrizeExchangedDetailPage prizeExchangedDetailPage = new PrizeExchangedDetailPage(prize);
            await NavigationHolder.Shared.BenefitsNavigation.PushAsync(prizeExchangedDetailPage);
        }

        /// <summary>
        /// A threshold event that arrives while any load is running, including the initial
        /// GetPrizes, is dropped, not queued.
        /// </summary>
        private async void ItemsTresholdInProcessReached() {
            if (IsBusy) {
                return;
            }

            IsBusy = true;

            await SearchInProcessPrizes();

            IsBusy = false;
        }

        private async void ItemsTresholdCompleteReached() {
            if (IsBusy) {
                return;
            }

            IsBusy = true;

            await SearchCompletePrizes();

            IsBusy = false;
        }

        public async Task SearchInProcessPrizes()
        {
            // The first request (offset 0) sets the threshold to 1 before anything is loaded.
            if (initLimitInProcess == 0) {
                ItemTresholdInProcess = 1;
            }

            GetNotExchangedPrizesRQ prizeExchangeRQ = new GetNotExchangedPrizesRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                Pagination = new bravovan.Model.Pagination {
                    InitLimit = initLimitInProcess,
                    RowCount = SHIFT,
                    Orders = new List<bravovan.Model.Order> {
                        new bravovan.Model.Order{
                            ColumnName = "MOVEMENT_LOCAL_TIME_EXCHANGED_CODE",
                            Criterial = false
                        }
                    }
                }
            };
            var prizeExchangeRP = await prizeExchangeRQ.Send();

            if (prizeExchangeRP.Success) {
                // Compares with the offset before it is advanced. With SHIFT 20 and RecordsTotal
                // 35, the call at offset 20 keeps the threshold and the call at offset 40 sets it
                // to -1, since 35 < 40.
                if (prizeExchangeRP.Pagination.RecordsTotal < initLimitInProcess) {
                    ItemTresholdInProcess = -1;
                }
                // The offset advances only on success, so the next threshold event retries a
                // failed request at the same offset.
                initLimitInProcess += SHIFT;

                foreach (ExchangePrize exchangePrize in prizeExchangeRP.Prizes) {
                    foreach (PrizeExchangePrize prize in exchangePrize.PrizeList) {
                        prize.Code = exchangePrize.Code;
                        // A missing absolute image path falls back to the default image name.
                        prize.Prize.PathImage = string.IsNullOrEmpty(prize.Prize.PathImageAbsolute) ? "producto_default.png" : prize.Prize.PathImageAbsolute;
                        // Both totals use the unit points before either is overwritten. Points 50
                        // and Quantity 3 give 150 for the catalog prize and then 150 for the
                        // exchange line; swapping these two lines would give the catalog 450.
                        prize.Prize.Points = prize.Points * prize.Quantity;
                        prize.Points = prize.Points * prize.Quantity;

                        if (prize.TrackingSend != null) {
                            // A missing shipping date is filled with the estimated delivery date.
                            prize.TrackingSend.ShippingDate = prize.TrackingSend.ShippingDate ?? prize.TrackingSend.EstimatedDeliverDate;
                        }

                        InProcessPrizesList.Add(prize);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as SearchInProcessPrizes, using GetExchangePrizesRQ, initLimitComplete,
        /// ItemTresholdComplete and CompletedPrizesList.
        /// </summary>
        public async Task SearchCompletePrizes()
        {
            if (initLimitComplete == 0) {
                ItemTresholdComplete = 1;
            }

            GetExchangePrizesRQ prizeExchangeRQ = new GetExchangePrizesRQ {
                Session = await TokenResource.Instance.CustomerArea(),
                Pagination = new bravovan.Model.Pagination {
                    InitLimit = initLimitComplete,
                    RowCount = SHIFT,
                    Orders = new List<bravovan.Model.Order> {
                        new bravovan.Model.Order{
                            ColumnName = "MOVEMENT_LOCAL_TIME_EXCHANGED_CODE",
                            Criterial = false
                        }
                    }
                }
            };
            var prizeExchangeRP = await prizeExchangeRQ.Send();

            if (prizeExchangeRP.Success) {
                if (prizeExchangeRP.Pagination.RecordsTotal < initLimitComplete) {
                    ItemTresholdComplete = -1;
                }
                initLimitComplete += SHIFT;

                foreach (ExchangePrize exchangePrize in prizeExchangeRP.Prizes) {
                    foreach (PrizeExchangePrize prize in exchangePrize.PrizeList) {
                        prize.Code = exchangePrize.Code;
                        prize.Prize.PathImage = string.IsNullOrEmpty(prize.Prize.PathImageAbsolute) ? "producto_default.png" : prize.Prize.PathImageAbsolute;
                        prize.Prize.Points = prize.Points * prize.Quantity;
                        prize.Points = prize.Points * prize.Quantity;

                        if (prize.TrackingSend != null) {
                            prize.TrackingSend.ShippingDate = prize.TrackingSend.ShippingDate ?? prize.TrackingSend.EstimatedDeliverDate;
                        }

                        CompletedPrizesList.Add(prize);
                    }
                }
            }
        }
    }
}
