namespace WSClient.Model
{
    /// <summary>
    /// Wish-list entry built on bravovan.Model.Prize, with its own name, text and prices.
    /// </summary>
    public class PrizeWishList : bravovan.Model.Prize
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public double Points { get; set; }
        public double MoneyValue { get; set; }
    }
}
