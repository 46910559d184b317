namespace ElsaZa.Models.PrizeCatalog
{
    /// <summary>
    /// A line of the cart: a prize and how many units of it the customer will redeem.
    /// </summary>
    public class PrizeCart : BaseNotificationChangedModel
    {
        public PrizeExchangedPrize Prize { get; set; }

        private int _quantity;
        public int Quantity
        {
            get => _quantity;
            set
            {
                _quantity = value;
                OnPropertyChanged(nameof(Quantity));
            }
        }
    }
}
