/*
 * Backs the prize detail screen, where assigning Prize drives everything else: the image, the
 * redeem button text, the review fetch and the zone warning flag. The redeem command opens a
 * dedicated page for recharge, service payment and gift card categories and hands it the prize.
 * Any other prize goes into the cart as one unit, and the cart opens. The wish-list command
 * toggles the prize on the server and flips its IsWishList flag to match. Reviews load without
 * being awaited, so the list, count label and average rating update some time after Prize is set.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ElsaZa.Common;
using ElsaZa.Configuration;
using ElsaZa.Extensions;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Models.Profile;
using ElsaZa.Views.PrizeCatalog;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.PrizeCatalog
{
    public class PrizeDetailViewModel : BaseViewModel
    {
        private PrizeExchangedPrize _prize;
        private string _reviewLabel;
        private int _quality;
        private string _image;
        private string textRedeemButton;
        private bool _showWarningMessage;

        public PrizeExchangedPrize Prize
        {
            get { return _prize;}
            // The side effects run in this order on every assignment, even when the same prize is
            // assigned again; value must not be null because its CategoryId is read directly.
            set
            {
                _prize = value;
                Image = _prize?.ImageURL;
                SetTextRedeemButton(value.CategoryId);
                SearchReviews(Prize);
                // The warning shows only when both the customer's zone and the prize's category
                // equal the configured warning values.
                ShowWarningMessage = CustomerProfile.Instance.ZoneId == Configuration.Configuration.Instance.PrizeWarningZone && _prize.CategoryId == Configuration.Configuration.Instance.PrizeWarningCategory;
                OnPropertyChanged("Prize");
            }
        }

        public string ReviewLabel
        {
            // The getter wraps the stored count, so after three reviews load the text reads
            // Reseñas (3), and before any load it reads Reseñas ().
            get { return $"Reseñas ({_reviewLabel})"; }
            set
            {
                _reviewLabel = value;
                OnPropertyChanged("ReviewLabel");
            }
        }

        public int Qualify
        {
            get { return _quality; }
            set
            {
                _quality = value;
                OnPropertyChanged("Qualify");
            }
        }

        public string Image
        {
            get { return _image; }
            set
            {
                _image = value;
                OnPropertyChanged("Image");
            }
        }

        public string TextRedeemButton
        {
            get => textRedeemButton;
            set => SetProperty(ref textRedeemButton, value);
        }

        public bool ShowWarningMessage
        {
            get => _showWarningMessage;
            set
            {
                _showWarningMessage = value;
                OnPropertyChanged(nameof(ShowWarningMessage));
            }
        }
        
        public ICommand AddToCartCommand { get; }

        public ICommand AddToWishListCommand { get; }

        public RangeObservableCollection<PrizeReview> Reviews { get; } = new RangeObservableCollection<PrizeReview>();

        public PrizeDetailViewModel()
        {
            AddToCartCommand = new Command(AddToCart);
            AddToWishListCommand = new Command(AddToWishList);
        }

        private async void AddToCart()
        {
            
            // These three categories redeem on their own pages, each given the current prize;
            // every other category goes through the cart.
            if(Prize.CategoryId == Configuration.Configuration.Instance.RechargesCategoryId)
            {
                RechargePage page = new RechargePage();
                page.ViewModel.Prize = Prize;
                await NavigationHolder.Shared.BenefitsNavigation.PushAsync(page);
            }
            else if (Prize.CategoryId == Configuration.Configuration.Instance.ServicesPayCategoryId)
            {
                ServicesPayPage page = new ServicesPayPage();
                page.ViewModel.Prize = Prize;
                await NavigationHolder.Shared.BenefitsNavigation.PushAsync(page);
            }
            else if(Prize.CategoryId == Configuration.Configuration.Instance.GiftCardsCategoryId)
            {
                GiftCardPage page = new GiftCardPage();
                page.ViewModel.Prize = Prize;
                await NavigationHolder.Shared.BenefitsNavigation.PushAsync(page);
            }
            else
            {
                var prizeCart = new PrizeCart
                {
                    Prize = Prize,
                    Quantity = 1
                };

                Cart.Current.Add(prizeCart);

                // Assigning the same prize again re-runs the setter, which refreshes the button
                // text, warning flag and reviews and raises a change notification.
                Prize = Prize;

                await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new CartPage());
            }
        }

        private async void AddToWishList()
        {


            // The server call is awaited before the local flag is flipped, so the flag follows the
            // request just made.
            if (!Prize.IsWishList)
            {
                await WishListHolder.Instance.AddPrizeToWishList(Prize);
                Prize.IsWishList = true;
                ShowBlackModal("Agregado a mis objetivos");
            }                
            else
            {
                await WishListHolder.Instance.RemovePrizeToWishList(Prize);
                Prize.IsWishList = false;                
                ShowBlackModal("Eliminado de mis objetivos");
            }
        }

        public async void SearchReviews(PrizeExchangedPrize prize)
        {
            // Fetches at most 300 reviews from offset 0 with the customer-area session; any
            // reviews beyond that count are not loaded.
            var response = await new GetPrizesReviewsRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                PrizeId = prize.Id,
                Pagination = new bravovan.Model.Pagination
                {
                    InitLimit = 0,
                    RowCount = 300
                }
                
            }.Send();


            // On a non-zero answer code the previous reviews, label and rating are left unchanged.
            if (response.AnswerCode != 0) return;

            Reviews.Clear();

            foreach (PrizeReview item in response.PrizesReviews)
            {

                // Each review is copied into a new object carrying only its id, text, rating and
                // completion date.
                Reviews.Add(new PrizeReview()
                {
                    Id = item.Id,
                    Review = item.Review,
                    Qualification = item.Qualification,
                    DateReviewComplete = item.DateReviewComplete,
                });

            }


            ReviewLabel = Reviews.Count.ToString();


            // Integer division truncates the average, so ratings 5, 4 and 4 sum to 13 and give 4;
            // with no reviews the rating is 0, which avoids dividing by zero.
            Qualify = Reviews.Count > 0 ? Reviews.Sum(it => it.Qualification) / Reviews.Count()  : 0;

        }

        private void SetTextRedeemButton(long categoryId)
        {
            // The label follows the same category split as AddToCart, so the button text matches
            // where a tap leads.
            if(categoryId == Configuration.Configuration.Instance.RechargesCategoryId
                    || categoryId == Configuration.Configuration.Instance.GiftCardsCategoryId ||
                    categoryId == Configuration.Configuration.Instance.ServicesPayCategoryId)
            {
                TextRedeemButton = "CANJEAR";
            }
            else
            {
                TextRedeemButton = "+ AGREGAR AL CARRITO";
            }
        }
    }
}
