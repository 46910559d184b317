/*
 * Sends one review of a redeemed prize. SendCommand runs Send, which posts the Stars and the
 * Review text for Prize as a one-item list to WriteReviewPrizes, closes the modal on the benefits
 * navigation and then raises SendSuccess or SendFailed. Prize must be set before the command runs.
 */
using System;
using System.Collections.Generic;
using ElsaZa.Common;
using ElsaZa.Models.Entry;
using ElsaZa.Models.PrizeCatalog;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.Model;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Templates
{
    /// <summary>
    /// The review of a redeemed prize (ReviewPrizePage): its stars and text go to the customer
    /// area's WriteReviewPrizes. The page closes, then SendSuccess (the prize and its stars) or
    /// SendFailed (the prize and the server's message) tells the page that opened it.
    /// </summary>
    public class ReviewPrizeViewModel : BaseViewModel
    {
        private PrizeExchange prize;
        private short stars;

        public PrizeExchange Prize
        {
            get => prize;
            set => SetProperty(ref prize, value);
        }

        public short Stars
        {
            get => stars;
            set => SetProperty(ref stars, value);
        }

        /// <summary>
        /// The review is optional, so empty text is accepted and is sent as an empty string.
        /// </summary>
        public BaseEntry Review { get; } = new BaseEntry { Label = "Cuéntanos tu experiencia", Required = false };

        public Command SendCommand { get; }

        public event EventHandler<int> SendSuccess;
        public event EventHandler<string> SendFailed;

        public ReviewPrizeViewModel()
        {
            SendCommand = new Command(Send);
        }

        private async void Send()
        {
            // This stops a second tap from sending the same review again while the first request
            // is still running.
            if (IsBusy) return;

            IsBusy = true;
            var response = await new WriteReviewPrizesRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                MovementId = Prize.MovementId,
                PrizeList = new List<ReviewPrize>
                {
                    new ReviewPrize
                    {
                        PrizeId = Prize.Id,
                        CatalogId = Prize.CatalogId,
                        PrizeCode = Prize.Code,
                        Review = Review.Value ?? "",
                        StarRate = Stars,
                        DateWriteReview = DateTime.Now
                    }
                }
            }.Send();

            // The modal closes whatever the outcome and before either event is raised, so the page
            // that opened it handles the result once it is back on top.
            await NavigationHolder.Shared.BenefitsNavigation.PopModalAsync();
            IsBusy = false;
            if (response.Success)
            {
                // The prize goes as the event's sender and Stars, widened to int, as its value.
                SendSuccess?.Invoke(Prize, Stars);
            }
            else
            {
                SendFailed?.Invoke(Prize, response.Message);
            }
        }
    }
}
