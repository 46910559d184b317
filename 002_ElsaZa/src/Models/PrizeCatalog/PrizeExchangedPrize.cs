using System;
using System.Collections.Generic;
using System.Linq;
using ElsaZa.Models.Profile;

namespace ElsaZa.Models.PrizeCatalog
{
    /// <summary>
    /// A prize of the customer's catalog as the app shows it (from the customer area's
    /// PrizeCustomer). Points are whole points; IsWishList tells the views when it changes.
    /// </summary>
    public class PrizeExchangedPrize : BaseNotificationChangedModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string TermsAndConditions { get; set; }
        public string Brand { get; set; }
        public int Points { get; set; }
        public int MaxExchange { get; set; }
        public int Stock { get; set; }
        public string Code { get; set; }
        public long CatalogId { get; set; }
        public long CategoryId { get; set; }
        public bool Outstanding { get; set; }
        public short AvgQualification { get; set; }
        public List<string> ImageURLList { get; set; } = new List<string>();

        /// <summary>
        /// The prize's main image: the first of its images.
        /// </summary>
        public string ImageURL => ImageURLList.FirstOrDefault();

        private bool _isWishList;
        public bool IsWishList
        {
            get => _isWishList;
            set
            {
                _isWishList = value;
                OnPropertyChanged(nameof(IsWishList));
            }
        }

        public string PointsLabel => $"{Points:#,##0} pts";

        /// <summary>
        /// How far the customer's points reach towards this prize, full at 1.
        /// </summary>
        public double PercentagePoints => Points <= 0 ? 1 : Math.Min((double)CustomerProfile.Instance.Points / Points, 1);

        public double Percentage => PercentagePoints * 100;

        /// <summary>
        /// Points the customer still lacks for this prize; 0 once it can be redeemed.
        /// </summary>
        public int NeededPoints => Math.Max(Points - CustomerProfile.Instance.Points, 0);

        /// <summary>
        /// The prize as the customer area's GetPrizesByCustomer gives it: the main image first,
        /// then the other images in their order.
        /// </summary>
        public static PrizeExchangedPrize From(WSClient.Model.PrizeCustomer prize)
        {
            var result = new PrizeExchangedPrize
            {
                Id = prize.Id,
                Name = prize.Name,
                Description = prize.Description,
                TermsAndConditions = prize.TermsAndConditions,
                Brand = prize.Brand,
                Points = (int)prize.Points,
                MaxExchange = prize.MaxToExchange,
                Stock = prize.Stock,
                Code = prize.PrizeCode,
                CatalogId = prize.IdCatalog,
                CategoryId = prize.Category?.Id ?? 0,
                Outstanding = prize.Flags?.OutstandingPrize ?? false,
                AvgQualification = (short)prize.AvgQualification
            };
            if (!string.IsNullOrEmpty(prize.PathImageAbsolute))
            {
                result.ImageURLList.Add(prize.PathImageAbsolute);
            }
            foreach (var image in prize.OtherImages ?? new List<WSClient.Model.OtherImage>())
            {
                result.ImageURLList.Add(image.PathImageAbsolute);
            }
            return result;
        }
    }
}
