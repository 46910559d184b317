using System;
using System.Collections.Generic;
using WSClient.Model;

namespace ElsaZa.Models.PrizeCatalog
{
    /// <summary>
    /// The Benefits area's data of the customer, shared by its pages: the catalog's prizes, the
    /// popular ones, categories, catalogs, promotions and the redeemed prizes awaiting a review.
    /// CustomerProfile.GetBenefitsPrizes fills it and raises StatusChanged when it is done.
    /// </summary>
    public class PrizesHolder
    {
        public static PrizesHolder Instance { get; } = new PrizesHolder();

        private PrizesHolder() { }

        public List<PrizeExchangedPrize> PrizesComplete { get; } = new List<PrizeExchangedPrize>();

        public List<PrizeExchangedPrize> PopularPrizesList { get; } = new List<PrizeExchangedPrize>();

        public List<PrizeCategory> CategoryList { get; } = new List<PrizeCategory>();

        public List<Catalog> CatalogList { get; } = new List<Catalog>();

        public List<PrizeExchange> PrizesForReviewList { get; } = new List<PrizeExchange>();

        public List<Promotion> PromotionsList { get; } = new List<Promotion>();

        /// <summary>
        /// True while the lists are being loaded.
        /// </summary>
        public bool IsSearching { get; set; }

        public event EventHandler StatusChanged;

        /// <summary>
        /// Tells the listeners that a load has ended.
        /// </summary>
        public void NotifyStatusChanged()
        {
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveAllEvents()
        {
            StatusChanged = null;
        }

        public void Clear()
        {
            PrizesComplete.Clear();
            PopularPrizesList.Clear();
            CategoryList.Clear();
            CatalogList.Clear();
            PrizesForReviewList.Clear();
            PromotionsList.Clear();
        }
    }
}
