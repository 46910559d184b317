/*
 * Exposes one observable list of PrizeExchangedPrize items for a modal to bind to; it starts empty
 * and nothing here fills it.
 */
using System.Collections.ObjectModel;
using ElsaZa.Models.PrizeCatalog;

namespace ElsaZa.ViewModels.Benefits
{
    public class ObjectivePrizesModalViewModel : BaseViewModel
    {
        public ObservableCollection<PrizeExchangedPrize> ObjectivePrizesList { get; }

        public ObjectivePrizesModalViewModel() {
            ObjectivePrizesList = new ObservableCollection<PrizeExchangedPrize>();
        }
    }
}
