/*
 * Lists every catalog prize of every entry in DirectPrizeHolder.Shared for a winner modal. The
 * list is copied once, when the view model is built, so later changes to the holder are not shown.
 * Done and Close behave the same: both pop the top modal page.
 */
using System;
using System.Collections.ObjectModel;
using ElsaZa.Common;
using ElsaZa.Models.DirectPrize;
using Application = Xamarin.Forms.Application;
using Command = Xamarin.Forms.Command;

namespace ElsaZa.ViewModels.DirectPrizes {
    public class DirectPrizeWinnerViewModel : BaseViewModel {
        public ObservableCollection<WSClient.Model.VoucherList.PrizeCatalog> DirectPrizeList { get; }

        public Command DoneCommand { get; }

        public Command CloseCommand { get; }

        public DirectPrizeWinnerViewModel() {
            DirectPrizeList = new ObservableCollection<WSClient.Model.VoucherList.PrizeCatalog>();
            DoneCommand = new Command(Done);
            CloseCommand = new Command(Close);

            SearchPrizes();
        }

        public async void Done() {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        public async void Close() {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private void SearchPrizes() {
            foreach (var prize in DirectPrizeHolder.Shared.PrizeList) {
                foreach (var prizeCatalog in prize.PrizeCatalogList) {
                    DirectPrizeList.Add(prizeCatalog);
                }
            }
        }
    }
}
