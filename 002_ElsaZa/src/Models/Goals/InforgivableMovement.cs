/*
 * Plain data holder for a product to buy: name, SKU, category, totals to buy and bought, a bought
 * flag, an Unforgivable string and the related MovementProduct.
 */
using WSClient.Model;

namespace ElsaZa.Models.Goals
{
    public class InforgivableMovement
    {
        public string Name { get; set; }
        public double TotalToBuy { get; set; }
        public double TotalBought { get; set; }
        public string Sku { get; set; }
        public string CategoryName { get; set; }
        public string Unforgivable { get; set; }
        public bool IsBought { get; set; }
        public MovementProduct Product { get; set; }
    }
}
