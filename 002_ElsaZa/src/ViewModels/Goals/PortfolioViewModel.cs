/*
 * Builds the unforgivables portfolio for the period held in MyPointsHolder and pages it into
 * Portfolios. Load fetches the card's unforgivable products and asks the movements service, one
 * sku at a time, how many units were bought in the period. It then groups the products by category
 * into Portfolio cards, each complete only when every sku reached its TotalToBuy. The full result
 * stays in portfolioList. ApplyFilter resets the visible list to the first page of Filtered, and
 * the threshold command appends the next page. The constructor runs the reload at once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using APIClient.CytaLio.Request;
using ElsaZa.Extensions;
using ElsaZa.Models;
using ElsaZa.Models.Goals;
using ElsaZa.Models.Profile;
using ElsaZa.Views.Goals;
using ElsaZa.Views.Templates.Modal;
using WSClient;
using WSClient.CustomerArea.Request;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Goals
{
    /// <summary>
    /// The unforgivables portfolio of the period shown in the Goals tab: the products the card
    /// must buy, one card per category, completed when every product of it was bought in the
    /// quantity asked (the period's purchases of its sku). The filter shows all, the completed or
    /// the missing ones, 20 at a time.
    /// </summary>
    public class PortfolioViewModel : GoalsListViewModel, PortafolioFilterProtocol
    {
        /// <summary>
        /// Page size. With 45 cards passing the filter, ApplyFilter shows 20, and two threshold
        /// hits add 20 and then 5.
        /// </summary>
        private const int SHIFT = 20;
        private List<Portfolio> portfolioList = new List<Portfolio>();
        /// <summary>
        /// Starts at 0, so the first load shows every card; later reloads keep the last chosen
        /// filter.
        /// </summary>
        private long filter;

        public RangeObservableCollection<Portfolio> Portfolios { get; } = new RangeObservableCollection<Portfolio>();

        public ICommand ShowFilterCommand { get; }

        public PortfolioViewModel()
        {
            ReloadCommand = new Command(async () =>
            {
                await Load();
                IsRefreshing = false;
            });
            // Skip(Portfolios.Count) continues after the cards already shown. Once all are shown,
            // Take yields nothing, because this class leaves ItemTreshold at its start value.
            ItemTresholdReachedCommand = new Command(() => Portfolios.AddRange(Filtered().Skip(Portfolios.Count).Take(SHIFT)));
            ShowFilterCommand = new Command(async () =>
            {
                await Application.Current.MainPage.Navigation.PushModalAsync(new PortafolioFilterPage { Interface = this });
            });

            ReloadCommand.Execute(null);
        }

        /// <summary>
        /// 0 shows every product, 1 the completed ones, 2 the missing ones.
        /// </summary>
        public void ApplyFilter(long id)
        {
            filter = id;
            Portfolios.Clear();
            Portfolios.AddRange(Filtered().Take(SHIFT));
        }

        private IEnumerable<Portfolio> Filtered()
        {
            // A filter of 1 keeps Bought cards, and any other non-zero id keeps the unbought ones.
            return portfolioList.Where(it => filter == 0 || it.Bought == (filter == 1));
        }

        private async Task Load()
        {
            // A reload while busy returns at once, though the refresh command still clears
            // IsRefreshing.
            if (IsBusy) return;
            IsBusy = true;

            var period = MyPointsHolder.Shared.CurrentPeriod?.PeriodId;
            var response = await new UnforgivablesRQ
            {
                Card = CustomerProfile.Instance.Card,
                PeriodId = period?.ToString()
            }.Send();

            if (!response.Success)
            {
                ShowToastModal("Portafolio", response.Message, ToastModal.Type.ERROR);
                IsBusy = false;
                return;
            }

            // Keyed by sku, so a sku listed twice is checked twice and the later result wins. Each
            // check is a separate request, awaited one after another.
            var bought = new Dictionary<string, bool>();
            foreach (var unforgivable in response.Unforgivables)
            {
                // For example, TotalToBuy 3 with 2 units bought gives false, which marks the whole
                // category Faltante.
                bought[unforgivable.Sku] = await QuantityBought(unforgivable.Sku, period) >= unforgivable.TotalToBuy;
            }

            portfolioList = response.Unforgivables.GroupBy(it => it.CategoryName).Select(group =>
            {
                var portfolio = new Portfolio
                {
                    GroupName = group.Key,
                    Bought = group.All(it => bought[it.Sku])
                };
                portfolio.Status = portfolio.Bought ? "Completado" : "Faltante";
                portfolio.Images.AddRange(group.Select(it => it.ProductImageUrl));
                return portfolio;
            }).ToList();

            // Reapplying the current filter restarts the visible list at its first 20 cards.
            ApplyFilter(filter);
            IsBusy = false;
        }

        /// <summary>
        /// Units of the sku in the period's purchases (sales, kind 2).
        /// </summary>
        private async Task<double> QuantityBought(string sku, long? period)
        {
            var response = await new GetMovementsRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                PeriodId = period,
                Kind = 2,
                Sku = sku,
                ShowMovements = true
            }.Send();

            // Sums Quantity over every product of every movement whose Code matches the sku, so
            // purchases of 2 and 1 units give 3.
            return response.Movements.SelectMany(it => it.Movement).SelectMany(it => it.Products)
                .Where(it => it.Code == sku).Sum(it => it.Quantity);
        }
    }
}
