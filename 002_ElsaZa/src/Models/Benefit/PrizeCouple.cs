/*
 * Extends PrizeExchangedPrize with a visibility flag; SetPrize fills this instance from another
 * prize, marks it visible and returns itself so it can be used inline.
 */
using System.Collections.Generic;
using ElsaZa.Models.PrizeCatalog;

namespace ElsaZa.Models.Benefit
{
    public class PrizeCouple : PrizeExchangedPrize
    {

        public bool IsVisible { get; set; }
        /// <summary>
        /// Copies each listed scalar field from original over this object's values, but adds
        /// original's images to the existing ImageURLList rather than replacing it.
        /// </summary>
        public PrizeCouple SetPrize(PrizeExchangedPrize original)
        {
            this.IsVisible = true;
            this.Id = original.Id;
            this.Name = original.Name;
            this.Description = original.Description;
            this.TermsAndConditions = original.TermsAndConditions;
            this.Brand = original.Brand;
            this.Points = original.Points;
            this.MaxExchange = original.MaxExchange;
            this.Stock = original.Stock;
            this.Code = original.Code;
            this.CatalogId = original.CatalogId;
            this.CategoryId = original.CategoryId;
            this.Outstanding = original.Outstanding;
            this.AvgQualification = original.AvgQualification;
            this.ImageURLList.AddRange(original.ImageURLList);
            return this;
        }
    }
}
