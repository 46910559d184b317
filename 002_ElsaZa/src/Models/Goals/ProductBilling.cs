/*
 * Billing totals for a named group, with charged points, a list of Movement records and a
 * Percentaje that is capped when read.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace ElsaZa.Models.Goals
{
    public class ProductBilling
    {
        private double _percentaje;
        public ProductBilling()
        {

        }

        public string Name { get; set; }
        public double TotalBilling { get; set; }
        public double TotalProductsAmount { get; set; }
        public double TotalPromotions { get; set; }
        public double ChargedPoints { get; set; }
        public double Percentaje
        {
            get
            {
                // The stored value is kept as set but reads are capped at 100: 130 reads back as
                // 100, while negative values pass through unchanged.
                return _percentaje > 100 ? 100 : _percentaje;
            }
            set
            {
                _percentaje = value;
            }
        }
        public System.Collections.Generic.List<Movement> Movements { get; set; }
    }
}
