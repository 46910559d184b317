using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using bravovan.CustomerArea.Request;
using ElsaZa.Models.Profile;
using WSClient;

namespace ElsaZa.Models.PrizeCatalog
{
    /// <summary>
    /// The customer's wish list ("mis objetivos"), kept on the server through the customer area's
    /// GetWishlist and Wishlist calls.
    /// </summary>
    public class WishListHolder
    {
        public static WishListHolder Instance { get; } = new WishListHolder();

        private WishListHolder() { }

        public List<PrizeExchangedPrize> PrizesList { get; } = new List<PrizeExchangedPrize>();

        /// <summary>
        /// Loads the wish list; a prize of the catalog stands for itself there and is marked.
        /// On a failed answer the list stays as it was.
        /// </summary>
        public async Task SearchWishList(List<PrizeExchangedPrize> catalog)
        {
            var response = await new GetWishlistRQ
            {
                Session = await TokenResource.Instance.CustomerArea()
            }.Send();
            if (!response.Success)
            {
                return;
            }

            PrizesList.Clear();
            foreach (var item in response.PrizeList)
            {
                var prize = catalog.Find(it => it.Id == item.Id) ?? new PrizeExchangedPrize
                {
                    Id = item.Id,
                    Code = item.Code,
                    CatalogId = item.CatalogId,
                    Name = item.Name,
                    Description = item.Description,
                    Points = (int)item.Points
                };
                if (prize.ImageURLList.Count == 0 && !string.IsNullOrEmpty(item.PathImage))
                {
                    prize.ImageURLList.Add(item.PathImage);
                }
                prize.IsWishList = true;
                PrizesList.Add(prize);
            }
        }

        public async Task AddPrizeToWishList(PrizeExchangedPrize prize)
        {
            if (await Send(PrizesList.Where(it => it.Id != prize.Id).Append(prize)))
            {
                PrizesList.Add(prize);
            }
        }

        public async Task RemovePrizeToWishList(PrizeExchangedPrize prize)
        {
            if (await Send(PrizesList.Where(it => it.Id != prize.Id)))
            {
                PrizesList.RemoveAll(it => it.Id == prize.Id);
            }
        }

        /// <summary>
        /// Sends the whole wish list as it stands after the change; the list here changes only
        /// when the server took it.
        /// </summary>
        private async Task<bool> Send(IEnumerable<PrizeExchangedPrize> wishList)
        {
            var prizes = wishList.Select(it => new bravovan.Model.Prize { Id = it.Id, Code = it.Code, CatalogId = it.CatalogId, Status = 1 }).ToList();
            var response = await new WishlistRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                CustomerId = CustomerProfile.Instance.Id,
                prizes = prizes
            }.Send();
            return response.Success;
        }
    }
}
