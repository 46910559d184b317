using System.Collections.ObjectModel;
using System.Linq;

namespace ElsaZa.Models.PrizeCatalog
{
    /// <summary>
    /// The prizes the customer has put in the cart; BaseLayout's cart button shows their count.
    /// </summary>
    public class Cart : BaseNotificationChangedModel
    {
        public static Cart Current { get; } = new Cart();

        private Cart() { }

        private int itemsInKart;
        public int ItemsInKart
        {
            get => itemsInKart;
            set
            {
                itemsInKart = value;
                OnPropertyChanged(nameof(ItemsInKart));
            }
        }

        public ObservableCollection<PrizeCart> Items { get; } = new ObservableCollection<PrizeCart>();

        /// <summary>
        /// A prize already in the cart gets the new units on its own line.
        /// </summary>
        public void Add(PrizeCart prize)
        {
            var line = Items.FirstOrDefault(it => it.Prize.Id == prize.Prize.Id);
            if (line != null)
            {
                line.Quantity += prize.Quantity;
            }
            else
            {
                Items.Add(prize);
            }
            ItemsInKart = Items.Count;
        }

        public void Remove(PrizeExchangedPrize prize)
        {
            var line = Items.FirstOrDefault(it => it.Prize.Id == prize.Id);
            if (line != null)
            {
                Items.Remove(line);
            }
            ItemsInKart = Items.Count;
        }

        public void CleanCart()
        {
            Items.Clear();
            ItemsInKart = 0;
        }
    }
}
