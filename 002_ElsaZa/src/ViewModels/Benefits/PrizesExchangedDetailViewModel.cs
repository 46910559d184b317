/*
 * Shows one exchanged prize and lets the user rate it through a review page. The constructor
 * decides whether rating is allowed by turning off Review.UseReview before the prize is published
 * through Prize. ReviewCommand opens ReviewPrizePage with a PrizeExchange built from this prize.
 * It then listens for the page's success and failure events, which update the shown star rating or
 * show an error toast.
 */
using System;
using ElsaZa.Common;
using ElsaZa.Extensions;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Session;
using ElsaZa.Views.Benefits;
using ElsaZa.Views.Templates.Modal;
using Command = Xamarin.Forms.Command;
using WSClient.Model;

namespace ElsaZa.ViewModels.Benefits {
    public class PrizesExchangedDetailViewModel : BaseViewModel {
        private PrizeExchangePrize prize;
        public PrizeExchangePrize Prize {
            get => prize;
            set => SetProperty(ref prize, value);
        }
        public Command ReviewCommand { get; }
        public PrizesExchangedDetailViewModel(PrizeExchangePrize prize) {
            // Super users cannot rate.
            if (Principal.Shared.IsSuper) {
                // Only an existing review is changed here; a super user's prize with no Review
                // stays without one unless the delivery check below creates it.
                if (prize?.Review != null) prize.Review.UseReview = false;
            }

            // Prizes with no delivery movement cannot be rated yet (one with no review data gets
            // an empty review that says so).
            if (prize != null && prize.MovementDeliver == null) (prize.Review ??= new Review()).UseReview = false;
            Prize = prize;
            ReviewCommand = new Command(Review);
        }

        private async void Review() {
            ReviewPrizePage reviewPrizePage = new ReviewPrizePage();
            // MovementId falls back to 0 when the prize has no delivery movement.
            reviewPrizePage.ViewModel.Prize = new PrizeExchange
            {
                Id = Prize.Prize.Id,
                Title = Prize.Prize.Name,
                Image = Prize.Prize.PathImage,
                Date = Prize.ExchangeDate,
                CatalogId = Prize.Prize.IdCatalog,
                Code = Prize.Prize.PrizeCode,
                MovementId = Prize.MovementDeliver?.Id ?? 0
            };

            // The handlers are attached to each newly created page's view model, so every review
            // page opened reports back to this instance.
            reviewPrizePage.ViewModel.SendSuccess += ViewModelSendSuccess;
            reviewPrizePage.ViewModel.SendFailed += ViewModelSendFailed;

            await NavigationHolder.Shared.BenefitsNavigation.PushModalAsync(reviewPrizePage);
        }

        private void ViewModelSendSuccess(object sender, int stars) {
            var prize = Prize;
            prize.Review.StarRate = stars;
            // Setting null and then the same object gives Prize two different values in a row, so
            // a setter that notifies only on change still makes bindings re-read the new star
            // rate.
            Prize = null;
            Prize = prize;
            ShowToastModal("Evaluación correcta", "Gracias por sus comentarios", ToastModal.Type.NOTIFICATION);
        }

        private void ViewModelSendFailed(object sender, string message) {
            ShowToastModal("Ocurrio un error", message, ToastModal.Type.ERROR);
        }
    }
}
