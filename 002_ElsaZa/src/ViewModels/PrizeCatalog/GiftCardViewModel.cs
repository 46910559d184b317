/*
 * Redeems a gift-card prize for the signed-in customer through a chain of remote calls. Each call
 * is awaited before the next, and any of them can stop the chain with an error toast. The chain
 * checks the point balance, exchanges the prize, requests the gift card, delivers the prize and
 * mails the card's folio and reference. It then reloads the profile and benefits and opens a
 * success page. The calls use three session tokens (customer area, back office and terminal), and
 * Prize must be set before the command runs, as the detail screen does when it opens this page.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Models.Profile;
using ElsaZa.Views.PrizeCatalog;
using ElsaZa.Views.Templates.Modal;
using WSClient;
using WSClient.BackOffice.Request;
using WSClient.BackOffice.Response;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using WSClient.Terminal.Request;
using WSClient.Terminal.Response;
using bravovan.CustomerArea.Request;
using bravovan.CustomerArea.Response;
using Xamarin.Forms;
using ShippingInformationRSM = WSClient.Model.ShippingInformation;
using APIClient.Transfers.Request;
using APIClient.Transfers.Response;
using APIClient.Transfers.Model;
using ElsaZa.Configuration;

namespace ElsaZa.ViewModels.PrizeCatalog
{
    public class GiftCardViewModel : BaseViewModel
    {

        /// <summary>
        /// Must be non-null when ExchangeCommand runs, because its Id, Code, Points and CatalogId
        /// feed the exchange and gift card requests.
        /// </summary>
        public PrizeExchangedPrize Prize { get; set; }

        public Command ExchangeCommand { get; }


        public GiftCardViewModel()
        {
            ExchangeCommand = new Command(Exchange);
        }



        private async void Exchange()
        {
            // IsBusy acts as a re-entry lock: a second tap while the chain runs returns at once,
            // and every return path below clears it again.
            if (IsBusy) return;

            IsBusy = true;

            // This first customer call supplies the current point balance; a non-zero answer code
            // stops the chain before anything is exchanged.
            GetCustomerRP getCustomerResponse = await new GetCustomerRQ()
            {
                Session = await TokenResource.Instance.CustomerArea()
            }.Send();

            if (getCustomerResponse.AnswerCode != 0)
            {
                ShowToastModal("Canje de premios", "No se puso completar el canje, intente mas tarde.", ToastModal.Type.ERROR);
                IsBusy = false;
                return;
            }

            // The balance comes fresh from the server, not from the cached profile, and a balance
            // equal to the prize points is enough.
            if (getCustomerResponse.Customer.Balance_points < Prize.Points)
            {
                ShowToastModal("Canje de premios", "No cuenta con los puntos suficientes.", ToastModal.Type.ERROR);
                IsBusy = false;
                return;
            }

            // One unit is exchanged at the prize's full point value; the returned Movement and
            // ExchangeCode are needed later for cancelling and delivering.
            ExchangePrizesRP responseExchange = await new ExchangePrizesRQ()
            {
                Session = await TokenResource.Instance.CustomerArea(),
                ExchangeablePrizes = new List<ExchangeablePrize>()
                {
                    new ExchangeablePrize
                    {
                        PrizeId = Prize.Id,
                        prizeCode = Prize.Code,
                        Quantity = 1,
                        PointUse = Prize.Points,
                        CatalogId = Prize.CatalogId
                    }
                },
                ShippingInformation = ShippingInfo()
            }.Send();

            if (!responseExchange.Success)
            {
                IsBusy = false;
                ShowToastModal("Ocurrió un error", responseExchange.Message, ToastModal.Type.ERROR);
                return;
            }

            var giftCardResponse = await new GetGiftCardRQ()
            {
                GiftCard = GiftCard()
            }.Send();


            // The points were already exchanged when the card fails to issue, so the movement is
            // cancelled through a back-office session to return them, and the toast shown depends
            // on whether that cancel worked.
            if (!giftCardResponse.Success)
            {
                // Cancelar movimiento
                var cancelResponse = await new CancelTransactionByIdRQ()
                {
                    SessionID = await TokenResource.Instance.BackOffice(),
                    MovementID = responseExchange.Movement.Id
                }.Send();


                IsBusy = false;

                if (!cancelResponse.Success)
                {
                    ShowToastModal("Ocurrió un error", "No se pudo emitir la tarjeta ni reintegrar los puntos, contacte a soporte.", ToastModal.Type.ERROR);
                    return;
                }
                // Prefers the message nested in the gift card response and falls back to its
                // top-level message when the nested part is null.
                ShowToastModal("Ocurrió un error", giftCardResponse.Response?.Message ?? giftCardResponse.Message, ToastModal.Type.ERROR);
                return;
            }

            // Delivery combines the campaign and exchange code from the exchange response with the
            // customer's id and card from the cached profile.
            DeliverPrizesRP delivery = await new DeliverPrizesRQ()
            {
                SessionID = await TokenResource.Instance.Terminal(),
                CampaignID = responseExchange.Movement.Campaign,
                CustomerID = CustomerProfile.Instance.Id,
                Card = CustomerProfile.Instance.Card,
                PrizeID = Prize.Id,
                ExchangeCode = responseExchange.ExchangeCode.Code
            }.Send();


            if (!delivery.Success)
            {
                IsBusy = false;
                ShowToastModal("Ocurrió un error", delivery.Message, ToastModal.Type.ERROR);
                return;
            }

            var mailResponse = await new SendMailCardRQ()
            {
                Referene = new GiftReferene()
                {
                    Folio = giftCardResponse.GiftCard.Folio,
                    Reference = giftCardResponse.GiftCard.Reference
                }
            }.Send();


            if (!mailResponse.Success)
            {
                IsBusy = false;
                ShowToastModal("Ocurrió un error", mailResponse.Message, ToastModal.Type.ERROR);
                return;
            }


            // Reloads the customer so the profile shows the lowered balance; the benefits reload
            // and success page still run if this call fails.
            GetCustomerRP response = await new GetCustomerRQ
            {
                Session = await TokenResource.Instance.CustomerArea()
            }.Send();

            if (response.Success)
            {
                CustomerProfile.Instance.SetInfoFromCustomer(response.Customer);
            }

            CustomerProfile.Instance.GetBenefitsPrizes(false);

            SuccessExchangePage page = new SuccessExchangePage(true);

            await Application.Current.MainPage.Navigation.PushModalAsync(page);

            IsBusy = false;
        }


        private ShippingInformationRSM ShippingInfo()
        {
            // A mobile number of 12 or more characters loses its first two, so a 12-character
            // number becomes 10; shorter numbers stay as they are and a null number becomes an
            // empty string.
            return new ShippingInformationRSM
            {
                ContactTelephone = CustomerProfile.Instance.MobileNumber != null ? CustomerProfile.Instance.MobileNumber.Length >= 12 ? CustomerProfile.Instance.MobileNumber.Remove(0,2) : CustomerProfile.Instance.MobileNumber : "",
                ContactName = CustomerProfile.Instance.Name,
                VisitHour = CustomerProfile.Instance.Email
            };
        }

        public GiftCardRQ GiftCard()
        {

            // The amount is the text after the last dash of the prize code, so a code like
            // CARD-500 gives 500, while a code with no dash gives the whole code.
            string[] amountAraay = Prize.Code.Split('-');

            return new GiftCardRQ()
            {
                ProgramCode = Configuration.Configuration.Instance.ApiGiftCardProgramCode,
                SkuCode = Prize.Code,
                Amount = amountAraay.Length > 0 ? amountAraay[amountAraay.Length - 1] : "0",
                Name = CustomerProfile.Instance.Name,
                Lastname = CustomerProfile.Instance.Surname,
                Email = CustomerProfile.Instance.Email,
                AccountNumber = CustomerProfile.Instance.Card

            };
        }
    }
}
