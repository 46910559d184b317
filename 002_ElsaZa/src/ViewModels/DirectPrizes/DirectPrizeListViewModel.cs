/*
 * Flattens the direct prizes held by DirectPrizeHolder.Shared into one observable list of
 * DirectPrize items and opens a detail page for a tapped one. Each holder entry carries a voucher
 * code and a list of catalog prizes. Every catalog prize becomes one DirectPrize that keeps its
 * entry's voucher code. Init clears and refills the list from the holder without sending a request
 * of its own, so the holder has to be loaded first. The exchange view models reload the holder and
 * then call Init on the Shared instance.
 */
using System;
using System.Collections.ObjectModel;
using ElsaZa.Common;
using ElsaZa.Configuration;
using ElsaZa.Extensions;
using ElsaZa.Models.DirectPrize;
using ElsaZa.Views.DirectPrizes;
using WSClient.CustomerArea.Request;
using Command = Xamarin.Forms.Command;

namespace ElsaZa.ViewModels.DirectPrizes {
    public class DirectPrizeListViewModel : BaseViewModel {
        public ObservableCollection<DirectPrize> DirectPrizesList { get; }

        public Command DetailCommand { get; }

        public DirectPrizeListViewModel() {
            DirectPrizesList = new RangeObservableCollection<DirectPrize>();
            DetailCommand = new Xamarin.Forms.Command<DirectPrize>(p => Detail(p));

            Init();
        }

        public void Init() {
            DirectPrizesList.Clear();

            SearchPrizes();
        }

        private void SearchPrizes() {
            foreach (var prize in DirectPrizeHolder.Shared.PrizeList) {
                foreach (var prizeCatalog in prize.PrizeCatalogList) {
                    // Category?.Id yields null for a prize with no category, so such a prize is
                    // physical unless the configured id is also null.
                    DirectPrizesList.Add(new DirectPrize {
                        Id = prizeCatalog.Prize.Id,
                        Name = prizeCatalog.Prize.Name,
                        Description = prizeCatalog.Prize.Description,
                        Points = prizeCatalog.Prize.Points,
                        Image = prizeCatalog.Prize.PathImageAbsolute,
                        Code = prizeCatalog.Prize.PrizeCode,
                        CatalogId = prizeCatalog.Prize.IdCatalog,
                        MoneyValue = prizeCatalog.Prize.MoneyValue,
                        VoucherCode = prize.VoucherCode,
                        PrizeType = prizeCatalog.Prize.Category?.Id == Configuration.Configuration.Instance.DigitalCertificateCategoryId
                            ? DirectPrize.Type.DIGITAL : DirectPrize.Type.PHYSICAL
                    });
                }
            }
        }

        private async void Detail(DirectPrize prize) {
            DirectPrizesDetailPage directPrizesDetailPage = new DirectPrizesDetailPage();
            directPrizesDetailPage.ViewModel.Prize = prize;
            await NavigationHolder.Shared.BenefitsNavigation.PushAsync(directPrizesDetailPage);
        }

        public static DirectPrizeListViewModel Shared { get; } = new DirectPrizeListViewModel();
    }
}
