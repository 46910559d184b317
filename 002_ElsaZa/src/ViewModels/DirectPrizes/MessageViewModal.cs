/*
 * Closes a message modal. When its user has set Success to true, it then also pops the top page of
 * the benefits navigation stack; the modal is always popped first.
 */
using System;
using System.Threading.Tasks;
using ElsaZa.Common;
using Application = Xamarin.Forms.Application;
using Command = Xamarin.Forms.Command;

namespace ElsaZa.ViewModels.DirectPrizes {
    public class MessageViewModal : BaseViewModel {
        public bool Success { get; set; }

        public Command CloseCommand { get; }

        public MessageViewModal() {
            CloseCommand = new Command(async () => {
                await Close();
            });

            Success = false;
        }

        public async Task Close() {
            await Application.Current.MainPage.Navigation.PopModalAsync();

            if (Success) {
                await NavigationHolder.Shared.BenefitsNavigation.PopAsync();
            }
        }
    }
}
