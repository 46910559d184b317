/*
 * Mirrors the wish list kept by WishListHolder.Instance into an observable collection, and lets
 * the user remove prizes or open the catalog to add more. GetObjetivePrizes rebuilds the whole
 * collection from the holder. AddObjetivePrize and RemoveObjetivePrize change the collection one
 * item at a time without touching the holder. One Shared instance is created statically, so every
 * caller of Shared works on the same collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Application = Xamarin.Forms.Application;
using Command = Xamarin.Forms.Command;
using ElsaZa.Common;
using ElsaZa.Extensions;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Views.PrizeCatalog;

namespace ElsaZa.ViewModels.Benefits {
    public class ObjectivePrizesViewModel : BaseViewModel {
        public ObservableCollection<PrizeExchangedPrize> ObjectivePrizesList { get; }

        public Command RemoveCommand { get; }

        public Command AddCommand { get; }

        public ObjectivePrizesViewModel() {
            ObjectivePrizesList = new ObservableCollection<PrizeExchangedPrize>();

            // The command takes the prize bound to the tapped item as its parameter.
            RemoveCommand = new Xamarin.Forms.Command<PrizeExchangedPrize>(async p => await Remove(p));
            AddCommand = new Command(async () => await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new PrizesPage()));
        }

        /// <summary>
        /// Clears first, so afterwards the collection holds exactly the holder's PrizesList in the
        /// same order; an empty holder leaves it empty.
        /// </summary>
        public void GetObjetivePrizes() {
            ObjectivePrizesList.Clear();

            foreach (var prize in WishListHolder.Instance.PrizesList) {
                ObjectivePrizesList.Add(prize);
            }
        }

        public void AddObjetivePrize(PrizeExchangedPrize prize) {
            ObjectivePrizesList.Add(prize);
        }

        public void RemoveObjetivePrize(PrizeExchangedPrize prize) {
            ObjectivePrizesList.Remove(prize);
        }

        /// <summary>
        /// Removes a prize from the wish list, shows the list as the holder now has it, then
        /// clears the wish flag on the matching catalog prize.
        /// </summary>
        private async Task Remove(PrizeExchangedPrize prize) {
            IsBusy = true;

            await WishListHolder.Instance.RemovePrizeToWishList(prize);
            GetObjetivePrizes();

            // First throws InvalidOperationException when no catalog prize has this Id, so
            // PrizesComplete has to contain every prize that can be on the wish list.
            PrizesHolder.Instance.PrizesComplete.Where(it => it.Id == prize.Id).First().IsWishList = false;

            IsBusy = false;
        }

        public static ObjectivePrizesViewModel Shared { get; } = new ObjectivePrizesViewModel();
    }
}
