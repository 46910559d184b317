/*
 * Describes a prize as physical or digital, with points, money value, codes and image, plus two
 * computed properties for display.
 */
using System;

namespace ElsaZa.Models.DirectPrize
{
    public class DirectPrize
    {
        public enum Type
        {
            PHYSICAL,
            DIGITAL
        }

        public long Id { get; set; }
        public string Name { get; set; }
        public string ShortDescription { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public double Points { get; set; }
        public double MoneyValue { get; set; }

        public string Code { get; set; }
        public long CatalogId { get; set; }
        public Type PrizeType { get; set; }
        public string VoucherCode { get; set; }

        public string LabelDesc
        {
            get
            {
                if (PrizeType == Type.DIGITAL)
                {
                    // Only digital prizes get a label: a MoneyValue of 1500 gives "$1,500" with
                    // the culture's group separator, and 0 gives just "$" because the "#" pattern
                    // prints nothing for zero.
                    return $"${string.Format("{0:#,###}", MoneyValue)}";
                }
                return "";
            }
        }

        public bool ShowDescription
        {
            get
            {
                return this.Description != null && this.Description.Trim() != "";
            }
        }
    }
}
