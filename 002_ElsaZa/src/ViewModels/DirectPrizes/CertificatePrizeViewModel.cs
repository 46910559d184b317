/*
 * Exchanges a digital direct prize and asks only for an email address. Prize is static and is set
 * by DirectPrizeDetailViewModel.Redeem before the certificate modal opens, so SendPrize reads
 * whichever prize was chosen last. The send flow matches the address form: validate, skip while
 * busy, then send one unit with the prize's voucher code. On success it reloads DirectPrizeHolder,
 * rebuilds DirectPrizeListViewModel.Shared and replaces the modal with a success modal; on failure
 * it pushes a fail modal.
 */
using System;
using ElsaZa.Common;
using ElsaZa.Models.DirectPrize;
using ElsaZa.Models.Entry;
using ElsaZa.Views.DirectPrizes;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.Model;
using Application = Xamarin.Forms.Application;
using Command = Xamarin.Forms.Command;

namespace ElsaZa.ViewModels.DirectPrizes {
    public class CertificatePrizeViewModel : BaseViewModel {
        public static DirectPrize Prize { get; set; }

        public EmailEntry Email { get; set; }

        public Command CancelCommand { get; }

        public Command SendCommand { get; }

        public CertificatePrizeViewModel() {
            Email = new EmailEntry {Label = "Correo Electrónico"};
            SendCommand = new Command(SendPrize);
            CancelCommand = new Command(Cancel);
        }

        public async void SendPrize() {
            if (!Validate()) {
                return;
            }

            // A second tap while the request is pending stops here, after the form has already
            // been validated.
            if (IsBusy) {
                return;
            }

            IsBusy = true;

            ExchangePrizesRQ exchangeRQ = new ExchangePrizesRQ {
                Session = await TokenResource.Instance.CustomerArea(),
                VoucherCode = Prize.VoucherCode,
                ShippingInformation = ShippingInfo(),
                ExchangeablePrizes = {
                    new ExchangeablePrize {
                        PrizeId = Prize.Id,
                        prizeCode = Prize.Code,
                        Quantity = 1
                    }
                }
            };

            var response = await exchangeRQ.Send();

            if (response.Success) {
                await DirectPrizeHolder.Shared.SearchPrizes();
                DirectPrizeListViewModel.Shared.Init();
                await Application.Current.MainPage.Navigation.PopModalAsync();

                DirectPrizeModalPage directPrizeModalPage = new DirectPrizeModalPage(DirectPrizeModalPage.Type.SUCCESS_CERTIFICATE);
                await Application.Current.MainPage.Navigation.PushModalAsync(directPrizeModalPage);
            }
            else {
                await Application.Current.MainPage.Navigation.PushModalAsync(new DirectPrizeModalPage(DirectPrizeModalPage.Type.FAIL));
            }

            IsBusy = false;
        }

        private ShippingInformation ShippingInfo() {
            // No postal address applies, so the three address lines are empty strings and the
            // email travels in VisitHour.
            ShippingInformation shippingInformation = new ShippingInformation {
                Address1 = "",
                Address2 = "",
                Address3 = "",
                VisitHour = Email.Value
            };

            return shippingInformation;
        }

        public async void Cancel() {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        public bool Validate() {
            return Email.Validate();
        }
    }
}
