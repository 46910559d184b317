/*
 * Loads a points summary for one monthly period from the shared holder singletons and exposes it
 * to bindings. Init awaits the holder's period setup, then starts three async void loaders
 * (evaluations, level and goal, exchange points) without awaiting them, so they run side by side,
 * each with its own busy flag. Meanwhile, Init fills the date fields and rebuilds the period
 * picker synchronously. ChangePeriod turns the picked entry into a year-plus-two-digit-month
 * string, asks the holder to switch to it, and re-runs Init on success. PeriodPoints is the item
 * type held in the picker.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ElsaZa.Common;
using ElsaZa.Extensions;
using ElsaZa.Models;
using ElsaZa.Models.Entry;
using ElsaZa.Models.Goals;
using WSClient.Model;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Tracking
{
    public class MyPointsViewModel: BaseViewModel
    {
        #region Properties

        string currentYear;
        public string CurrentYear
        {
            get => currentYear;
            set
            {
                currentYear = value;
                OnPropertyChanged(nameof(CurrentYear));
            }
        }

        string currentMonth;
        public string CurrentMonth
        {
            get => currentMonth;
            set
            {
                currentMonth = value;
                OnPropertyChanged(nameof(CurrentMonth));
            }
        }

        string _currentMonthShort;
        public string CurrentMonthShort
        {
            get => _currentMonthShort;
            set
            {
                _currentMonthShort = value;
                OnPropertyChanged(nameof(CurrentMonthShort));
            }
        }

        /// <summary>
        /// When the holder's period is the current month, this is today's day. Otherwise it is the
        /// last day of that period's month, as set by InitBreakdownDate.
        /// </summary>
        int currentDay;
        public int CurrentDay
        {
            get => currentDay;
            set
            {
                currentDay = value;
                OnPropertyChanged(nameof(CurrentDay));
            }
        }

        double pointsByPurchase;
        public double PointsByPurchase
        {
            get => pointsByPurchase;
            set
            {
                pointsByPurchase = value;
                OnPropertyChanged(nameof(PointsByPurchase));
            }
        }

        double goalPoints;
        public double GoalPoints
        {
            get => goalPoints;
            set
            {
                goalPoints = value;
                OnPropertyChanged(nameof(GoalPoints));
            }
        }

        double levelPoints;
        public double LevelPoints
        {
            get => levelPoints;
            set
            {
                levelPoints = value;
                OnPropertyChanged(nameof(LevelPoints));
            }
        }

        double shop10Points;
        public double Shop10Points
        {
            get => shop10Points;
            set
            {
                shop10Points = value;
                OnPropertyChanged(nameof(Shop10Points));
            }
        }
        double chargedPoints;
        public double ChargedPoints
        {
            get => chargedPoints;
            set
            {
                chargedPoints = value;
                OnPropertyChanged(nameof(ChargedPoints));
            }
        }

        /// <summary>
        /// Days left after today in the current calendar month. It follows the system clock, not
        /// the picked period.
        /// </summary>
        int lastDaysInMonth;
        public int LastDaysInMonth
        {
            get => lastDaysInMonth;
            set
            {
                lastDaysInMonth = value;
                OnPropertyChanged(nameof(LastDaysInMonth));
            }
        }

        /// <summary>
        /// Options are rebuilt by InitChangePeriod on each Init. Value is the chosen PeriodPoints
        /// and is matched by Id.
        /// </summary>
        public PickerEntry Period { get; set; }

        public ICommand CloseCommand { get; }

        public ObservableCollection<GoalToComplete> Goals { get; } = new ObservableCollection<GoalToComplete>();
        public RangeObservableCollection<EvaluationDetail> Evaluations { get; } = new RangeObservableCollection<EvaluationDetail>();

        bool isExpandedForGoal;
        public bool IsExpandedForGoal
        {
            get { return isExpandedForGoal; }
            set
            {
                isExpandedForGoal = value;
                OnPropertyChanged(nameof(IsExpandedForGoal));
            }
        }

        bool isExpandedGoals;
        public bool IsExpandedGoals
        {
            get { return isExpandedGoals; }
            set
            {
                isExpandedGoals = value;
                OnPropertyChanged(nameof(IsExpandedGoals));
            }
        }

        bool isExpandedLevel;
        public bool IsExpandedLevel
        {
            get { return isExpandedLevel; }
            set
            {
                isExpandedLevel = value;
                OnPropertyChanged(nameof(IsExpandedLevel));
            }
        }

        bool isExpandedShop;
        public bool IsExpandedShop
        {
            get { return isExpandedShop; }
            set
            {
                isExpandedShop = value;
                OnPropertyChanged(nameof(IsExpandedShop));
            }
        }

        bool isExpandedExchange;
        public bool IsExpandedExchange
        {
            get { return isExpandedExchange; }
            set
            {
                isExpandedExchange = value;
                OnPropertyChanged(nameof(IsExpandedExchange));
            }
        }

        bool busyPurchasePoints;
        public bool BusyPurchasePoints
        {
            get => busyPurchasePoints;
            set
            {
                busyPurchasePoints = value;
                OnPropertyChanged(nameof(BusyPurchasePoints));
            }
        }

        /// <summary>
        /// BusyLevelAndGoal, BusyEvaluation and BusyExchangePoints are each raised and lowered only
        /// by their own loader, so sections can finish in any order.
        /// </summary>
        bool busyLevelAndGoal;
        public bool BusyLevelAndGoal
        {
            get => busyLevelAndGoal;
            set
            {
                busyLevelAndGoal = value;
                OnPropertyChanged(nameof(BusyLevelAndGoal));
            }
        }

        bool busyEvaluation;
        public bool BusyEvaluation
        {
            get => busyEvaluation;
            set
            {
                busyEvaluation = value;
                OnPropertyChanged(nameof(BusyEvaluation));
            }
        }
        bool busyExchangePoints;
        public bool BusyExchangePoints
        {
            get => busyExchangePoints;
            set
            {
                busyExchangePoints = value;
                OnPropertyChanged(nameof(BusyExchangePoints));
            }
        }

        #endregion

        public MyPointsViewModel()
        {
            CloseCommand = new Command(() =>
            {
                // Closes the page by popping the modal from the account navigation stack.
                NavigationHolder.Shared.MyAccountNavigation.PopModalAsync();
            });

            Period = new PickerEntry();
        }

        /// <summary>
        /// Only SetPeriod is awaited here. The three loaders below return at their own first await,
        /// so the date and picker setup runs while they are still loading.
        /// </summary>
        public async void Init()
        {
            IsBusy = true;
            await MyPointsHolder.Shared.SetPeriod();
            IsBusy = false;
            SearchEvaluation();
            LevelAndMonthlyGoal();
            InitExchangePoints();

            // Takes the first three characters of the holder's month name, or an empty string when
            // that name is null or empty.
            CurrentMonthShort = !string.IsNullOrEmpty(MyPointsHolder.Shared.GetCurrentMonth) ? MyPointsHolder.Shared.GetCurrentMonth.Substring(0, 3) : "";

            SetRemainendDaysInMonth();
            InitChangePeriod();
            InitBreakdownDate();
        }

        /// <summary>
        /// Fills Shop10Points and rebuilds Evaluations. The two tracking searches must finish
        /// before the evaluation loop, because that loop reads the holder's MovementsEvaluation
        /// lists.
        /// </summary>
        protected async void SearchEvaluation()
        {
            BusyEvaluation = true;
            var responseShop = await MyPointsHolder.Shared.ShopExchangeMovement();

            // Shop10Points is recomputed only when AnswerCode is 0; otherwise it keeps its
            // previous value.
            if (responseShop.AnswerCode == 0)
            {
                // Adds all ChargedPoints of a movement only when one of its promotions has a prize
                // of kind 56; other movements add 0.
                Shop10Points = responseShop.Movements.Sum(it =>
                {
                    if (it.Promotions.Find(i => i.PromotionPrizes.Find(j => j.Kind == 56) != null) != null)
                    {
                        return it.Movement.Sum(it2 => it2.ChargedPoints);
                    }
                    else
                    {
                        return 0;
                    }
                });

                Shop10Points = Utilities.RoundFloor(Shop10Points);

                _ = responseShop.Movements.FirstOrDefault(x => x.Movement.Any(b => b.Concepts.Any(a => a.Code == Configuration.Configuration.Instance.EvaluationCodeUnforgivables)));
            }
            await MyPointsHolder.Shared.SearchMovementsTracking();

            await MyPointsHolder.Shared.MovementsTracking();

            // The list is cleared before it is refilled, so a second Init replaces the entries
            // instead of appending to them.
            Evaluations.Clear();

            foreach (var evaluation in Configuration.Configuration.Instance.EvaluationsTrackingGoals)
            {
                var countTotal = 0.0;
                // A group adds the weight (item.Value) of each code whose first matching concept
                // has an Amount of at least 1. For example, codes A=5 and B=3 with amounts 2 and 0
                // give 5. MaxValue is still the group's own Value.
                if (evaluation.Group)
                {
                    foreach (var item in evaluation.Codes)
                    {
                        // The group branch reads MyPointsHolder's movements, while the single-code
                        // branch below reads GoalsHolder's.
                        var _movementEvaluation = MyPointsHolder.Shared.MovementsEvaluation.FirstOrDefault(x => x.Concepts.Select(it => it.Code).Contains(item.Key));

                        if (_movementEvaluation != null)
                        {
                            var cGoal = _movementEvaluation?.Concepts.Find(it => it.Code == item.Key);
                            if (cGoal != null)
                            {
                                if (cGoal.Amount < 1)
                                {
                                    continue;
                                }

                                countTotal += item.Value;
                            }
                        }
                    }
                }
                else
                {
                    // Finds the first movement group holding any movement with a concept whose
                    // code equals evaluation.Code.
                    var moGoal = GoalsHolder.Shared.MovementsEvaluation.FirstOrDefault(x => x.Movement.FirstOrDefault(m => m.Concepts.Select(it => it.Code).Contains(evaluation.Code)) != null);

                    if (moGoal == null)
                    {
                        // This continue skips the Add below, so an evaluation with no matching
                        // movement gets no entry at all. In the group branch, an unmatched code
                        // still leaves an entry, with a value of 0.
                        continue;
                    }

                    // When the movement carries the EvaluationCodeUnforgivables concept and has
                    // promotions, the base value is scaled by the value of the promotion's kind-68
                    // prize. For example, a value of 20 with a prize value of 0.5 gives 10. If no
                    // promotion has a kind-68 prize, nothing is added.
                    if (moGoal.Movement.Any(x => x.Concepts.Any(a => a.Code == Configuration.Configuration.Instance.EvaluationCodeUnforgivables)) && moGoal.Promotions.Count > 0)
                    {
                        var promotionMovement = moGoal.Promotions.FirstOrDefault(x => x.PromotionPrizes.FirstOrDefault(a => a.Kind == 68) != null);
                        if (promotionMovement != null)
                        {
                            countTotal += evaluation.Value * promotionMovement.PromotionPrizes.First(a => a.Kind == 68).ValuePrize;
                        }
                    }
                    else
                    {
                        countTotal += evaluation.Value;
                    }
                }

                Evaluations.Add(new EvaluationDetail()
                {
                    Description = evaluation.Title,
                    Image = evaluation.Icon,
                    Value = countTotal,
                    MaxValue = evaluation.Value
                });
            }

            BusyEvaluation = false;
        }


        /// <summary>
        /// Awaits the billing data and then the goal points, in that order. It then sets
        /// GoalPoints, LevelPoints, the three Goals and PointsByPurchase.
        /// </summary>
        protected async void LevelAndMonthlyGoal()
        {

            BusyLevelAndGoal = true;
            var products = await MyPointsHolder.Shared.ProductBillingData();

            var responseGoalMonth = await MyPointsHolder.Shared.ProductBillingGoalPoints();

            var pointsByGoal = responseGoalMonth.Sum(it =>
            {
                // A movement counts only if one of its promotions has exactly one prize and that
                // prize has kind 4. For example, a promotion with prizes of kinds 4 and 7 does not
                // qualify.
                if (it.Promotions.Find(i => i.PromotionPrizes.Find(j => j.Kind == 4) != null && i.PromotionPrizes.Count() == 1) != null)
                {
                    return it.Movement.Sum(it2 => it2.ChargedPoints);
                }
                else
                {
                    return 0;
                }
            });

            var goalPoints = products.Select(it => it.ChargedPoints).Sum();

            // LevelPoints is the sum of TotalPromotions over every product, not only over the
            // three listed in Goals.
            var levelPoints = products.Select(it => it.TotalPromotions).Sum();

            GoalPoints = Utilities.RoundFloor(pointsByGoal);
            LevelPoints = Utilities.RoundFloor(levelPoints);

            // Goals is rebuilt with three fixed entries. Each one is looked up by its exact
            // product Name, and its Equivalent is read from ProductPointsEquivalent under that
            // same name.
            Goals.Clear();

            var refreshCola = products.Find(it => it.Name == "Refrescos");
            Goals.Add(new GoalToComplete
            {
                Name = "Refrescos",
                Amount = refreshCola.TotalProductsAmount,
                Points = refreshCola.ChargedPoints,
                Percentaje = refreshCola.Percentaje,
                Color = Color.FromHex("EB0016"),
                Equivalent = ProductPointsEquivalent.Equivalent[refreshCola.Name]
            });

            var hydration = products.Find(it => it.Name == "Hidratación");
            Goals.Add(new GoalToComplete
            {
                Name = "Hidratación",
                Amount = hydration.TotalProductsAmount,
                Points = hydration.ChargedPoints,
                Percentaje = hydration.Percentaje,
                Color = Color.FromHex("1C8BD7"),
                Equivalent = ProductPointsEquivalent.Equivalent[hydration.Name]
            });

            var nutrition = products.Find(it => it.Name == "Nutrición");
            Goals.Add(new GoalToComplete
            {
                Name = "Nutrición",
                Amount = nutrition.TotalProductsAmount,
                Points = nutrition.ChargedPoints,
                Percentaje = nutrition.Percentaje,
                Color = Color.FromHex("388E35"),
                Equivalent = ProductPointsEquivalent.Equivalent[nutrition.Name]
            });

            // The sum is taken over the three Goals just added, so products with other names do
            // not count toward PointsByPurchase.
            PointsByPurchase = Utilities.RoundFloor(Goals.Sum(it => it.Points));
            BusyLevelAndGoal = false;
        }

        void SetRemainendDaysInMonth()
        {
            var c = DateTime.Now;
            var days = DateTime.DaysInMonth(c.Year, c.Month);

            // For example, on day 12 of a 30-day month this gives 18, and on the last day it gives
            // 0.
            LastDaysInMonth = days - c.Day;
        }

        void InitBreakdownDate()
        {
            var today = DateTime.Now;

            CurrentYear = MyPointsHolder.Shared.GetCurrentYear;
            CurrentMonth = MyPointsHolder.Shared.GetCurrentMonth;

            // The month check compares against today's month number written without padding.
            if (CurrentYear == today.Year.ToString() && MyPointsHolder.Shared.GetCurrentMonthNumber == today.Month.ToString())
            {
                CurrentDay = today.Day;
                return;
            }

            // When the year or month number does not parse, the current year or month is used
            // instead. For example, a period of month 2 in a leap year gives 29.
            CurrentDay = DateTime.DaysInMonth(int.TryParse(CurrentYear, out int result) ? result : DateTime.Now.Year,
                int.TryParse(MyPointsHolder.Shared.GetCurrentMonthNumber, out int res) ? res : DateTime.Now.Month);
        }

        async void InitExchangePoints()
        {
            BusyExchangePoints = true;
            var result = await MyPointsHolder.Shared.ExchangeMovements();
            // The holder's exchange total is passed through RoundFloor before it is shown.
            ChargedPoints = Utilities.RoundFloor(result);
            BusyExchangePoints = false;
        }

        void InitChangePeriod()
        {
            var today = DateTime.Now;
            int month = today.Month;
            int year = today.Year;

            // Builds twelve entries, newest first. Id 0 is the current month. Stepping back from
            // January gives December of the previous year; for example, from 2 of a year you get
            // 1, then 12 of the year before. Each Init builds them anew.
            Period.Options.Clear();
            for (int i = 0; i < 12; i++)
            {
                Period.Options.Add(new PeriodPoints
                {
                    Id = i,
                    Year = year,
                    Month = month,
                    Name = $"{Utilities.Months[month.ToString()]} {year}"
                });

                if ((month - 1) < 1)
                {
                    month = 12;
                    year--;
                }
                else
                {
                    month--;
                }
            }

            // The first time, the newest entry (Id 0) is chosen. After that, the previous choice
            // is found again by Id. Because Id is the offset from the current month, the same
            // offset is kept across rebuilds.
            Period.Value = Period.Value == null ? Period.Options.First() : Period.Options.Where(it => it.GetSelectedId() == Period.Value.GetSelectedId()).FirstOrDefault();
        }


        /// <summary>
        /// Expects the picker to hold a PeriodPoints value. ClearData runs before the null check,
        /// so cached holder data is dropped even when no period is picked.
        /// </summary>
        public async void ChangePeriod()
        {
            if (!Period.Validate())
                return;

            IsBusy = true;
            MyPointsHolder.Shared.ClearData(false);

            if (Period.Value == null)
            {
                ShowToastModal("Mis Puntos", "Seleccione un periodo", Views.Templates.Modal.ToastModal.Type.WARNING);
                IsBusy = false;
                return;
            }

            // Options hold only PeriodPoints, so the cast succeeds whenever a matching Id exists.
            var result = Period.Options.Where(it => it.GetSelectedId() == Period.Value?.GetSelectedId()).FirstOrDefault() as PeriodPoints;
            if (result != null)
            {
                // Builds the key as the year followed by a two-digit month. For example, a Year of
                // 1234 and Month 3 give "123403".
                var period = $"{result.Year}{result.Month.ToString().PadLeft(2, '0')}";

                // When the key matches the holder's current period, the method returns early, so
                // nothing is reloaded.
                if (period == MyPointsHolder.Shared.CurrentPeriod?.ForeignId)
                {
                    IsBusy = false;
                    return;
                }

                if (!await MyPointsHolder.Shared.SetPeriod(period))
                {
                    ShowToastModal("Mis Puntos", "Periodo no disponible", Views.Templates.Modal.ToastModal.Type.ERROR);
                }
                else
                {
                    // Init is async void and is not awaited, so the IsBusy reset below runs once
                    // Init reaches its first await.
                    Init();
                }
            }
            else
            {
                ShowToastModal("Mis Puntos", "Seleccione un periodo", Views.Templates.Modal.ToastModal.Type.ERROR);
            }

            IsBusy = false;
        }
    }

    /// <summary>
    /// Picker item for one month. Id is the offset back from the current month (0 is the newest)
    /// and also serves as the selection id, while Name is what the picker displays.
    /// </summary>
    public class PeriodPoints : IPickerObjectSelected
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string GetDescription()
        {
            return Name;
        }

        public long GetSelectedId()
        {
            return Id;
        }

        public int Month { get; set; }
        public int Year { get; set; }
    }
}
