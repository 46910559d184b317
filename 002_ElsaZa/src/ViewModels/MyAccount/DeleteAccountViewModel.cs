/*
 * Backs the account-deletion screen with commands to leave, to go on to confirmation, or to jump
 * to the benefits section. It also lists popular prizes, up to four promotions and the customer's
 * points, all copied from shared holders when the view model is built. The two benefit commands
 * make the benefits tab the current page of the main tabbed page before pushing a page onto that
 * tab's navigation stack.
 */
using ElsaZa.Common;
using ElsaZa.Extensions;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Models.Profile;
using ElsaZa.Views;
using ElsaZa.Views.Benefits;
using ElsaZa.Views.MyAccount;
using ElsaZa.Views.PrizeCatalog;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WSClient.Model;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.MyAccount
{
    public class DeleteAccountViewModel : BaseViewModel
    {

        private double _points;
        public RangeObservableCollection<PrizeExchangedPrize> PopularPrizeList { get; } = new RangeObservableCollection<PrizeExchangedPrize>();
        public RangeObservableCollection<Promotion> PromotionsList { get; } = new RangeObservableCollection<Promotion>();
        /// <summary>
        /// Points holds the value read in the constructor and is not refreshed by this class
        /// afterwards. It raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public double Points
        {
            get => _points;
            set
            {
                _points = value;
                OnPropertyChanged(nameof(Points));
            }
        }

        public DeleteAccountViewModel()
        {
            CancelCommand = new Command(async () =>
            {
                await NavigationHolder.Shared.MyAccountNavigation.PopAsync();
            });
            RequestDeleteCommand = new Command(async () =>
            {
                await NavigationHolder.Shared.MyAccountNavigation.PushAsync(new ConfirmDeleteAccountPage());
            });

            PrizesCatalogCommand = new Command(async () => {
                TabbedPage tabbedPage = Application.Current.MainPage as TabbedPage;
                tabbedPage.CurrentPage = NavigationHolder.Shared.BenefitPage;
                // The benefits tab is selected first and a 10 ms wait follows. The push then goes
                // onto the benefits stack rather than the account stack, so the prizes page opens
                // inside that tab.
                await Task.Delay(10);
                await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new PrizesPage());
            });

            PromotionsCommand = new Command(async () => {
                TabbedPage tabbedPage = Application.Current.MainPage as TabbedPage;
                tabbedPage.CurrentPage = NavigationHolder.Shared.BenefitPage;
                await Task.Delay(10);
                await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new PromotionsPage());
            });

            PopularPrizeList.AddRange(PrizesHolder.Instance.PopularPrizesList);
            // Only the first four promotions are kept, while popular prizes are copied in full.
            PromotionsList.AddRange(PrizesHolder.Instance.PromotionsList.Take(4).ToList());

            Points = CustomerProfile.Instance.Points;
        }

        public ICommand CancelCommand { get; }
        public ICommand RequestDeleteCommand { get; }
        public ICommand PromotionsCommand { get; }
        public ICommand PrizesCatalogCommand { get; }
    }
}
