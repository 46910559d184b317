/*
 * Drives a tracking screen that shows the days left in the current month, this month's evaluations
 * split into pending and completed, and a total of discharged points. The constructor builds two
 * navigation commands and then starts Init without awaiting it. Init loads this month's movements
 * first, because each evaluation is marked completed only when one of those movements carries a
 * concept with the evaluation's code. The points total comes from SetChargedPoints, which pages
 * through two movement queries for the current period and adds up their discharged points. Results
 * go into the shared EvaluationViewModel lists and into this view model's bindable properties.
 */
using ElsaZa.Configuration;
using ElsaZa.Views.Tracking;
using ElsaZa.ViewModels.Tracking;
using ElsaZa.Views.Templates.Modal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using Xamarin.Forms;
using ElsaZa.Common;
using WSClient.Model;

namespace ElsaZa.ViewModels
{
    public class TrackingViewModel : BaseViewModel 
    {
        private int pendingEvaluations;
        /// <summary>
        /// Count of configured evaluations that have no matching movement this month, computed at
        /// the end of Init.
        /// </summary>
        public int PendingEvaluations
        {
            get => this.pendingEvaluations;
            set => SetProperty(ref this.pendingEvaluations, value);
        }

        public Command EvaluationCommand { get; }
        /// <summary>
        /// Null until the first points search completes; SetChargedPoints uses null to decide
        /// whether to query the server.
        /// </summary>
        private double? pointsCharged;
        public double? PointsCharged 
        {
            get => this.pointsCharged;
            set => SetProperty(ref this.pointsCharged, value);
        }

        public Command MyPointsCommand { get; set; }

        /// <summary>
        /// Filled by GetMovementsTracking; Init reads it to match evaluation codes against movement
        /// concept codes.
        /// </summary>
        public List<Movement> Movements { get; set; } = new List<Movement>();

        private int remainingDays;
        public int RemainingDays
        {
            get
            {
                return remainingDays;
            }
            set
            {
                this.SetProperty(ref this.remainingDays, value);

            }
        }

        private bool busyExchangePoints = false;
        public bool BusyExchangePoints
        {
            get
            {
                return this.busyExchangePoints;
            }
            // Raises the change notification on every assignment, without comparing against the
            // old value.
            set
            {
                busyExchangePoints = value;
                OnPropertyChanged();
            }
        }

        public TrackingViewModel()
        {
            // IsBusy is raised before the evaluation page is built and is cleared only after the
            // push completes. GetEvaluations is called on the page before it is shown.
            this.EvaluationCommand = new Command(async () =>
            {
                this.IsBusy = true;
                await Task.Delay(100);
                var evalPage = new EvaluationPage();
                evalPage.GetEvaluations();
                await NavigationHolder.Shared.TrackingNavigation.PushAsync(evalPage);
                this.IsBusy = false;
            });

            this.MyPointsCommand = new Command(async () =>
            {
                this.IsBusy = true;
                await Task.Delay(100);
                await NavigationHolder.Shared.TrackingNavigation.PushAsync(new MyPointsPage());
                this.IsBusy = false;
            });

            // Init is async void, so the constructor returns before the movements and evaluations
            // have loaded.
            Init();
        }
        public async void Init()
        {
            IsBusy = true;
            // Days left after today in the current month: in a 30-day month on day 10, 30 - 10 =
            // 20, and on the last day the result is 0.
            this.RemainingDays = (DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month)) - DateTime.Now.Day;

            // Must finish before the loop below, which classifies evaluations by searching
            // Movements.
            await GetMovementsTracking();

            // Both shared lists are emptied so that repeated calls to Init do not add duplicates.
            EvaluationViewModel.Shared.PendingEvaluationsList.Clear();
            EvaluationViewModel.Shared.CompletedEvaluationsList.Clear();

            foreach(var e in Configuration.Configuration.Instance.EvaluationsTracking)
            {
                // Finds the first movement with any concept whose Code equals the evaluation's
                // Code; no match means the evaluation is still pending.
                var hasMovementCharged = Movements.FirstOrDefault(x => x.Concepts.Select(it => it.Code).Contains(e.Code));

                if(hasMovementCharged == null)
                {
                    EvaluationViewModel.Shared.PendingEvaluationsList.Add(e);
                }
                else
                {
                    EvaluationViewModel.Shared.CompletedEvaluationsList.Add(e);
                }
            }

            SetChargedPoints();

            // Every evaluation is placed in exactly one of the two lists, so this difference
            // equals the number added to the pending list.
            this.PendingEvaluations = Configuration.Configuration.Instance.EvaluationsTracking.Count - EvaluationViewModel.Shared.CompletedEvaluationsList.Count;

            IsBusy = false;
        }

        public async void SetChargedPoints()
        {
            this.BusyExchangePoints = true;
            // Once a value is loaded it is not fetched again for this instance.
            if(!PointsCharged.HasValue)
            { 
                var points = await this.SearchExchangeMovements();
                this.PointsCharged = Utilities.RoundFloor(points);
            }
            this.BusyExchangePoints = false;
        }

        public async Task<Period> SearchPeriod()
        {
            var request = new GetCurrentPeriodRQ
            {
                Session = await TokenResource.Instance.CustomerArea()
            };

            var response = await request.Send();
            return response.Period;
        }

        /// <summary>
        /// Clears Movements and reloads it with kind-45 movements for the current month, using the
        /// year and month as six digits for the period. Only the first page of 100 rows is
        /// requested, and a failed response leaves the list empty.
        /// </summary>
        public async Task GetMovementsTracking()
        {
            this.Movements.Clear();
            var rq = new GetMovementsRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                Kind = 45,
                PeriodForeignId = DateTime.Now.ToString("yyyyMM"),
                ShowMovements = true,
                Pagination = new bravovan.Model.Pagination
                {
                    InitLimit = 0,
                    RowCount = 100
                    
                }
            };
            var res = await rq.Send();
            if (res.Success)
            {
                foreach (MovementContainer m in res.Movements)
                {
                    foreach (var movement in m.Movement)
                    {
                        Movements.Add(movement);
                    }
                }
            }
        }

        /// <summary>
        /// Adds up DischargedPoints over two paged queries for the current period: kind 7 first,
        /// then kind 2 limited to the configured ChargedShopId. Each page holds 300 rows. Every
        /// request also calls SearchPeriod again to get the period id.
        /// </summary>
        private async Task<double> SearchExchangeMovements()
        {
            var recordsTotal = 0;
            var initLimit = 0;
            var SHIFT = 300;
            double result = 0;
            do
            {
                var rq = new GetMovementsRQ
                {
                    Session = await TokenResource.Instance.CustomerArea(),
                    PeriodId = (await this.SearchPeriod())?.PeriodId,
                    Kind = 7,
                    ShowMovements = true,
                    Pagination = new bravovan.Model.Pagination
                    {
                        InitLimit = initLimit,
                        RowCount = SHIFT
                    }
                };
                var res = await rq.Send();
                // The offset advances before the response is checked. With RecordsTotal 650, pages
                // start at 0, 300 and 600, and the loop stops when initLimit reaches 900.
                initLimit += SHIFT;

                if (res.AnswerCode == 0)
                {
                    // If the first response fails, recordsTotal stays 0, so only one request is
                    // made for this kind.
                    recordsTotal = res.Pagination.RecordsTotal.Value;

                    result += res.Movements
                        .Select(it => it.Movement)
                        .SelectMany(it => it)
                        .Sum(it => it.DischargedPoints);
                }

            } while (initLimit < recordsTotal);

            // Resets the paging state so the second query starts from its own first page.
            recordsTotal = 0;
            initLimit = 0;
            do
            {
                var rq = new GetMovementsRQ
                {
                    Session = await TokenResource.Instance.CustomerArea(),
                    PeriodId = (await this.SearchPeriod())?.PeriodId,
                    Kind = 2,
                    ShopId = Configuration.Configuration.Instance.ChargedShopId,
                    ShowMovements = true,
                    Pagination = new bravovan.Model.Pagination
                    {
                        InitLimit = initLimit,
                        RowCount = SHIFT
                    }
                };
                var res = await rq.Send();
                initLimit += SHIFT;

                if (res.AnswerCode == 0)
                {
                    recordsTotal = res.Pagination.RecordsTotal.Value;

                    result += res.Movements
                        .Select(it => it.Movement)
                        .SelectMany(it => it)
                        .Sum(it => it.DischargedPoints);
                }

            } while (initLimit < recordsTotal);

            return result;
        }
    }
}
