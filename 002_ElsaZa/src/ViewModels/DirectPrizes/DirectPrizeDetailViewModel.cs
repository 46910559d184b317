/*
 * Opens the redeem modal that matches a direct prize's type. Redeem first hands the prize to the
 * static Prize property of the matching view model, because those modal view models read it from
 * there. DIGITAL prizes go to the certificate email form and every other type to the shipping
 * address form.
 */
using System;
using ElsaZa.Models.DirectPrize;
using ElsaZa.Views.DirectPrizes;
using Application = Xamarin.Forms.Application;
using Command = Xamarin.Forms.Command;

namespace ElsaZa.ViewModels.DirectPrizes {
    public class DirectPrizeDetailViewModel : BaseViewModel {
        private DirectPrize prize;

        public DirectPrize Prize {
            get => prize;
            set => SetProperty(ref prize, value);
        }

        public Command RedeemCommand { get; }

        public DirectPrizeDetailViewModel() {
            RedeemCommand = new Command(Redeem);
        }

        public async void Redeem() {
            if (Prize.PrizeType == DirectPrize.Type.DIGITAL) {
                CertificatePrizeViewModel.Prize = Prize;
                DirectPrizeModalPage digitalModal = new DirectPrizeModalPage(DirectPrizeModalPage.Type.CERTIFICATE);
                await Application.Current.MainPage.Navigation.PushModalAsync(digitalModal);
            }
            else {
                AddressInfoPrizeViewModel.Prize = Prize;
                DirectPrizeModalPage addressModal = new DirectPrizeModalPage(DirectPrizeModalPage.Type.ADRESS);
                await Application.Current.MainPage.Navigation.PushModalAsync(addressModal);
            }
        }
    }
}
