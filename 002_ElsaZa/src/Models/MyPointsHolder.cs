using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ElsaZa.Common;
using ElsaZa.Models.Goals;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace ElsaZa.Models
{
    /// <summary>
    /// The movements behind "Mis Puntos" for one period: the period shown (the current one until
    /// another is set), the evaluations, the purchases of each product line, the bonuses and the
    /// points exchanged. Each search asks the customer area for the movements of that period.
    /// </summary>
    public class MyPointsHolder
    {
        public static MyPointsHolder Shared { get; } = new MyPointsHolder();

        private MyPointsHolder() { }

        /// <summary>
        /// The period the searches read; its ForeignId is the month as yyyyMM.
        /// </summary>
        public Period CurrentPeriod { get; private set; }

        /// <summary>
        /// The evaluation movements of the period, taken from the last search of GoalsHolder's.
        /// </summary>
        public List<Movement> MovementsEvaluation { get; private set; } = new List<Movement>();

        public string GetCurrentYear => CurrentPeriod?.ForeignId?.Substring(0, 4);

        /// <summary>
        /// The month of the period without a leading zero ("3" for 202403), as Utilities.Months
        /// keys it.
        /// </summary>
        public string GetCurrentMonthNumber => CurrentPeriod?.ForeignId == null ? null : int.Parse(CurrentPeriod.ForeignId.Substring(4)).ToString();

        public string GetCurrentMonth => GetCurrentMonthNumber == null ? null : Utilities.Months[GetCurrentMonthNumber];

        /// <summary>
        /// The product lines of the purchases, by the name the goals show.
        /// </summary>
        private static Dictionary<string, long> ProductLines => new Dictionary<string, long>
        {
            { "Refrescos", Configuration.Configuration.Instance.ProductRefrescos },
            { "Hidratación", Configuration.Configuration.Instance.ProductHidratacion },
            { "Nutrición", Configuration.Configuration.Instance.ProductNutricion }
        };

        /// <summary>
        /// Sets the period of the searches: the one whose ForeignId (yyyyMM) is given, among the
        /// periods of the customer's zone; with none given, the period already set, else the
        /// current one. False when the period is not there.
        /// </summary>
        public async Task<bool> SetPeriod(string period = null)
        {
            if (period == null)
            {
                if (CurrentPeriod == null)
                {
                    var response = await new GetCurrentPeriodRQ
                    {
                        Session = await TokenResource.Instance.CustomerArea()
                    }.Send();
                    CurrentPeriod = response.Period;
                }
                return CurrentPeriod != null;
            }

            var found = (await GoalsHolder.Shared.Periods()).Find(it => it.ForeignId == period);
            if (found == null)
            {
                return false;
            }
            CurrentPeriod = found;
            return true;
        }

        /// <summary>
        /// Forgets the movements read, and the period too when clearPeriod is set.
        /// </summary>
        public void ClearData(bool clearPeriod)
        {
            MovementsEvaluation = new List<Movement>();
            if (clearPeriod)
            {
                CurrentPeriod = null;
            }
        }

        /// <summary>
        /// The sales (kind 2) of the period in the shop where points are spent.
        /// </summary>
        public Task<GetMovementsRP> ShopExchangeMovement()
        {
            return Search(2, rq => rq.ShopId = Configuration.Configuration.Instance.ChargedShopId);
        }

        /// <summary>
        /// Reads the evaluation movements (kind 45) of the period, with their promotions, into
        /// GoalsHolder.MovementsEvaluation.
        /// </summary>
        public async Task SearchMovementsTracking()
        {
            GoalsHolder.Shared.MovementsEvaluation = (await Search(45)).Movements;
        }

        /// <summary>
        /// The movements of the last evaluation search as one list (MovementsEvaluation).
        /// </summary>
        public Task MovementsTracking()
        {
            MovementsEvaluation = GoalsHolder.Shared.MovementsEvaluation.SelectMany(it => it.Movement).ToList();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The purchases of the period by product line: billing, amount, points charged, advance
        /// towards the line's target and the points its promotions gave.
        /// </summary>
        public async Task<List<ProductBilling>> ProductBillingData()
        {
            var products = new List<ProductBilling>();
            foreach (var line in ProductLines)
            {
                var response = await Search(null, rq =>
                {
                    rq.ProductCategoryId = line.Value;
                    rq.CalculateGeneralBillingData = true;
                    rq.CalculateTotalPointsChargedByProducts = true;
                });
                var billing = response.GeneralBillingData ?? new GeneralBillingData();
                products.Add(new ProductBilling
                {
                    Name = line.Key,
                    TotalBilling = billing.TotalBilling,
                    TotalProductsAmount = billing.TotalProductsAmount,
                    ChargedPoints = response.TotalPointsChargedByProducts,
                    Percentaje = billing.AdvancePercentList?.FirstOrDefault()?.AdvancePercent ?? 0,
                    TotalPromotions = response.Movements.SelectMany(it => it.Promotions).SelectMany(it => it.PromotionPrizes).Sum(it => it.FinalPointsPrize),
                    Movements = response.Movements.SelectMany(it => it.Movement).ToList()
                });
            }
            return products;
        }

        /// <summary>
        /// The bonuses (kind 3) of the period, with the promotions that gave them.
        /// </summary>
        public async Task<List<MovementContainer>> ProductBillingGoalPoints()
        {
            return (await Search(3)).Movements;
        }

        /// <summary>
        /// The points exchanged in the period: prize redemptions (kind 7) and sales in the shop
        /// where points are spent.
        /// </summary>
        public async Task<double> ExchangeMovements()
        {
            var redemptions = await Search(7);
            var shop = await ShopExchangeMovement();
            return redemptions.Movements.Concat(shop.Movements)
                .SelectMany(it => it.Movement)
                .Sum(it => it.DischargedPoints);
        }

        /// <summary>
        /// The movements of the period of one kind (any kind when null), in pages of 300: the
        /// answer to the first page, holding the movements of every page. A page that fails ends
        /// the search with the movements read so far.
        /// </summary>
        private async Task<GetMovementsRP> Search(int? kind, System.Action<GetMovementsRQ> filter = null)
        {
            var initLimit = 0;
            const int SHIFT = 300;
            GetMovementsRP result = null;
            GetMovementsRP response;
            do
            {
                var rq = new GetMovementsRQ
                {
                    Session = await TokenResource.Instance.CustomerArea(),
                    PeriodId = CurrentPeriod?.PeriodId,
                    Kind = kind,
                    ShowMovements = true,
                    Pagination = new bravovan.Model.Pagination
                    {
                        InitLimit = initLimit,
                        RowCount = SHIFT
                    }
                };
                filter?.Invoke(rq);
                response = await rq.Send();
                initLimit += SHIFT;

                if (result == null)
                {
                    result = response;
                }
                else if (response.Success)
                {
                    result.Movements.AddRange(response.Movements);
                }
            } while (response.Success && initLimit < response.Pagination.RecordsTotal);

            return result;
        }
    }
}
