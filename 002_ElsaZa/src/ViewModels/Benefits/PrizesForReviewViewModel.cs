/*
 * Shows the prizes awaiting review and opens a modal review page for the chosen one. The list is
 * copied from the shared PrizesHolder. Review hooks the page's success and failure events back to
 * this view model: success removes the prize and shows a thank-you toast, and failure shows the
 * error message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ElsaZa.Common;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.ViewModels.Templates;
using ElsaZa.Views.Benefits;
using ElsaZa.Views.Templates.Modal;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Benefits
{
    public class PrizesForReviewViewModel : BaseViewModel
    {
        public ObservableCollection<PrizeExchange> Prizes { get; set; }

        public Command ReviewCommand { get; }

        public PrizesForReviewViewModel()
        {
            Prizes = new ObservableCollection<PrizeExchange>();

            ReviewCommand = new Command<PrizeExchange>(async p => await Review(p));

            GetPrizesForReview();
        }

        public void GetPrizesForReview()
        {
            // Clearing first stops repeated calls from adding the same entries twice.
            Prizes.Clear();

            foreach (PrizeExchange p in PrizesHolder.Instance.PrizesForReviewList)
            {
                Prizes.Add(p);
            }
        }

        async Task Review(PrizeExchange prize)
        {
            var reviewPage = new ReviewPrizePage
            {
                ViewModel =
                {
                    Prize = prize
                }
            };

            // Handlers are attached before the modal is pushed so that results from the page's
            // view model reach this list.
            reviewPage.ViewModel.SendSuccess += ViewModelSendSuccess;
            reviewPage.ViewModel.SendFailed += ViewModelSendFailed;

            await NavigationHolder.Shared.BenefitsNavigation.PushModalAsync(reviewPage, true);
        }

        void ViewModelSendSuccess(object sender, int stars)
        {
            // The event's sender is cast to PrizeExchange, and that prize is then removed from
            // Prizes, which updates any bound list.
            PrizeExchange senderPrize = (PrizeExchange)sender;

            Prizes.Remove(senderPrize);
            ShowToastModal("Evaluación correcta", "Gracias por sus comentarios", ToastModal.Type.NOTIFICATION);
        }

        void ViewModelSendFailed(object sender, string message)
        {
            ShowToastModal("Ocurrio un error", message, ToastModal.Type.ERROR);
        }
    }
}
