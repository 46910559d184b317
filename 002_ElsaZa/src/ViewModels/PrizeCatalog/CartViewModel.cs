/*
 * Backs the cart page of the prize catalog. It opens the exchange page on checkout, reopens a
 * prize in the add-to-cart page for editing, and decides whether a warning is shown. CheckOut and
 * Edit share the IsBusy flag, so a second tap while a push is pending is ignored.
 */
using System;
using System.Windows.Input;
using ElsaZa.Common;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Session;
using Xamarin.Forms;
using ElsaZa.Views.PrizeCatalog;
using ElsaZa.Models.Profile;
using ElsaZa.Configuration;
using System.Linq;

namespace ElsaZa.ViewModels.PrizeCatalog
{
    public class CartViewModel : BaseViewModel, UpdatePrizeCartProtocol
    {
        public Cart Cart { get; set; }
        public ICommand CheckOutCommand { get; set; }
        public ICommand EditCommand { get; set; }
        
        private bool _showWarningMessage;
        /// <summary>
        /// Raises the change notification on every set, even when the value is unchanged.
        /// </summary>
        public bool ShowWarningMessage
        {
            get => _showWarningMessage;
            set
            {
                _showWarningMessage = value;
                OnPropertyChanged(nameof(ShowWarningMessage));
            }
        }
        
        public CartViewModel()
        {
            CheckOutCommand = new Command(CheckOut);
            EditCommand = new Command<PrizeCart>(p =>
            {
                Edit(p);
            });

            // Binds to Cart.Current, so UpdateCart reads whatever items that cart holds when it is
            // called.
            Cart = Cart.Current;
            UpdateCart();
        }

        public async void CheckOut()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new ExchangePrizePage());

            IsBusy = false;
        }

        public async void Edit(PrizeCart prize)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            var page = new AddToCartPage(prize);
            // The page gets this view model as its UpdatePrizeCartProtocol callback, which is the
            // interface this class implements.
            page.UpdatePriceInterface = this;

            await Application.Current.MainPage.Navigation.PushModalAsync(page); 

            IsBusy = false;
        }

        /// <summary>
        /// The header's cart button (BaseViewModel.GoToKartCommand): the Benefits tab, with the
        /// cart on top of its stack.
        /// </summary>
        public static async void GoToKart()
        {
            ((TabbedPage)Application.Current.MainPage).CurrentPage = NavigationHolder.Shared.BenefitPage;
            // A brief yield lets the tab switch take effect before the cart is pushed.
            await System.Threading.Tasks.Task.Delay(10);
            await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new CartPage());
        }

        public void UpdateCart()
        {
            // This is true only when both conditions hold: the customer's zone equals
            // PrizeWarningZone, and at least one cart item's prize is in PrizeWarningCategory. An
            // empty cart always gives false.
            ShowWarningMessage = CustomerProfile.Instance.ZoneId == Configuration.Configuration.Instance.PrizeWarningZone &&
                Cart.Items.Any(it => it.Prize.CategoryId == Configuration.Configuration.Instance.PrizeWarningCategory);
        }
    }
}
