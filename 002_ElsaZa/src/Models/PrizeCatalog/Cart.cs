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
    }
}
