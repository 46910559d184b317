using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ElsaZa.Common;
using ElsaZa.Extensions;
using ElsaZa.Models.Benefit;
using ElsaZa.Models.DirectPrize;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Models.Profile;
using ElsaZa.Views.PrizeCatalog;
using ElsaZa.Views.Templates.Modal;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.Model;
using WSClient.Travel.Request;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElsaZa.ViewModels
{
    /// <summary>
    /// The Benefits tab's home: the customer's points, popular prizes, prizes the points already
    /// reach, featured categories, the last redeemed prizes, the wish list, promotions, the
    /// direct-prize badge and the trips button. Its lists come from PrizesHolder and
    /// WishListHolder once CustomerProfile.GetBenefitsPrizes has filled them.
    /// </summary>
    public class BenefitsViewModel : BaseViewModel
    {
        public static BenefitsViewModel Shared { get; } = new BenefitsViewModel();

        /// <summary>
        /// Prizes shown as ready to redeem (two a row).
        /// </summary>
        private const int ReadyPrizesShown = 4;

        /// <summary>
        /// Redeemed prizes shown in the carousel (the first page of the redeemed prizes).
        /// </summary>
        private const int ExchangedPrizesShown = 20;

        private Task loading = Task.CompletedTask;
        private int pendingForReview;

        public string TravelImage => Configuration.Configuration.Instance.TravelURL;

        public int PendingForReview
        {
            get => pendingForReview;
            set => SetProperty(ref pendingForReview, value);
        }

        public RangeObservableCollection<PrizeExchangedPrize> PopularPrizeList { get; } = new RangeObservableCollection<PrizeExchangedPrize>();
        public RangeObservableCollection<HomePrizeCouple> ReadyPrizes { get; } = new RangeObservableCollection<HomePrizeCouple>();
        public RangeObservableCollection<HomeBanner> Banners { get; } = new RangeObservableCollection<HomeBanner>();
        public RangeObservableCollection<PrizeExchangePrize> ExchangePrizeList { get; } = new RangeObservableCollection<PrizeExchangePrize>();
        public RangeObservableCollection<PrizeExchangedPrize> ObjectivePrizesList { get; } = new RangeObservableCollection<PrizeExchangedPrize>();
        public RangeObservableCollection<Promotion> PromotionsList { get; } = new RangeObservableCollection<Promotion>();

        public ICommand PrizesCatalogCommand { get; }
        public ICommand ShowTravelsCommand { get; }

        /// <summary>
        /// The page DirectPrizesCommand opens belongs to the direct prizes and is set where its
        /// page is; the others open the redeemed prizes, reviews, wish list and promotions.
        /// </summary>
        public ICommand DirectPrizesCommand { get; set; }
        public ICommand PrizesForReviewCommand { get; set; }
        public ICommand PrizesExchangedCommand { get; set; }
        public ICommand ObjetivePrizesCommand { get; set; }
        public ICommand PromotionsCommand { get; set; }

        private BenefitsViewModel()
        {
            PrizesCatalogCommand = new Command(async () =>
            {
                if (IsBusy) return;
                IsBusy = true;
                await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new PrizesPage());
                IsBusy = false;
            });
            ShowTravelsCommand = new Command(async () => await ShowTravels());
            DirectPrizesCommand = new Command(async () => await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new Views.DirectPrizes.DirectPrizeListPage()));
            PrizesExchangedCommand = new Command(async () => await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new Views.Benefits.PrizesExchangedPage()));
            PrizesForReviewCommand = new Command(async () => await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new Views.Benefits.PrizesForReviewPage()));
            ObjetivePrizesCommand = new Command(async () => await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new Views.Benefits.ObjectivePrizesPage()));
            PromotionsCommand = new Command(async () => await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new Views.Benefits.PromotionsPage()));
        }

        /// <summary>
        /// Loads what the home shows (the catalog's data once, the direct prizes and the last
        /// redeemed prizes each time) and fills the lists. Runs when the page appears; while a
        /// load runs, its task is returned.
        /// </summary>
        public Task Init()
        {
            return loading.IsCompleted ? loading = Load() : loading;
        }

        private async Task Load()
        {
            await CustomerProfile.Instance.GetBenefitsPrizes();
            FillFromHolders();
            await DirectPrizeHolder.Shared.SearchPrizes();
            await SearchExchangedPrizes();
        }

        private void FillFromHolders()
        {
            var holder = PrizesHolder.Instance;
            var points = CustomerProfile.Instance.Points;

            PopularPrizeList.Clear();
            PopularPrizeList.AddRange(holder.PopularPrizesList);

            var ready = holder.PrizesComplete.Where(it => it.Points <= points).Take(ReadyPrizesShown).ToList();
            var couples = new List<HomePrizeCouple>();
            for (var i = 0; i < ready.Count; i += 2)
            {
                couples.Add(new HomePrizeCouple
                {
                    Prize1 = new PrizeCouple().SetPrize(ready[i]),
                    Prize2 = i + 1 < ready.Count ? new PrizeCouple().SetPrize(ready[i + 1]) : new PrizeCouple()
                });
            }
            ReadyPrizes.Clear();
            ReadyPrizes.AddRange(couples);

            Banners.Clear();
            Banners.AddRange(holder.CategoryList
                .Where(it => it.Flags != null && it.Flags.OutstandingPrizeCategory)
                .Select(it => new HomeBanner { ImageURL = it.ImageFile, CategoryId = it.Id.ToString() }));

            PendingForReview = holder.PrizesForReviewList.Count;

            ObjectivePrizesList.Clear();
            ObjectivePrizesList.AddRange(WishListHolder.Instance.PrizesList);

            PromotionsList.Clear();
            PromotionsList.AddRange(holder.PromotionsList);
        }

        /// <summary>
        /// The first page of redeemed prizes, newest first, each with the image the carousel can
        /// show. A failed answer leaves the carousel as it was.
        /// </summary>
        private async Task SearchExchangedPrizes()
        {
            var response = await new GetExchangePrizesRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                Pagination = new bravovan.Model.Pagination
                {
                    InitLimit = 0,
                    RowCount = ExchangedPrizesShown,
                    Orders = new List<bravovan.Model.Order>
                    {
                        new bravovan.Model.Order { ColumnName = "MOVEMENT_LOCAL_TIME_EXCHANGED_CODE", Criterial = false }
                    }
                }
            }.Send();
            if (!response.Success) return;

            var prizes = response.Prizes.SelectMany(exchange => exchange.PrizeList.Select(prize =>
            {
                prize.Code = exchange.Code;
                prize.Prize.PathImage = string.IsNullOrEmpty(prize.Prize.PathImageAbsolute) ? "producto_default.png" : prize.Prize.PathImageAbsolute;
                return prize;
            })).ToList();
            ExchangePrizeList.Clear();
            ExchangePrizeList.AddRange(prizes);
        }

        /// <summary>
        /// Opens the programme's travel site signed in as the customer: the travel service's
        /// operator log-in, then the customer's authorisation, whose address the phone opens.
        /// </summary>
        private async Task ShowTravels()
        {
            if (IsBusy) return;
            IsBusy = true;

            var login = await new LoginOpRQ().Send();
            if (login.Success)
            {
                var auth = await new AuthCustomerRQ
                {
                    Session = login.Session,
                    ProgramId = login.Program?.ProgramID ?? 0,
                    UserID = login.UserID,
                    AccountNumber = CustomerProfile.Instance.Card
                }.Send();
                if (auth.Success && !string.IsNullOrEmpty(auth.UrlRedirect))
                {
                    await Launcher.OpenAsync(auth.UrlRedirect);
                    IsBusy = false;
                    return;
                }
            }

            IsBusy = false;
            ShowToastModal("Viajes", "No fue posible abrir Viajes, intenta más tarde.", ToastModal.Type.ERROR);
        }
    }
}
