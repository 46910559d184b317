using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElsaZa.Configuration;
using MonkeyCache.FileStore;
using WSClient;
using WSClient.Model;
using WSClient.Terminal.Request;

namespace ElsaZa.DynamicResources
{
    /// <summary>
    /// The programme's customer categories (the terminal's GetCategories), kept in the cache for a
    /// day, so that the client lists can name each client's level.
    /// </summary>
    public class CategoryResource
    {
        public static CategoryResource Instance { get; } = new CategoryResource();

        private CategoryResource() { }

        /// <summary>
        /// An empty list when the categories cannot be had; nothing is cached then.
        /// </summary>
        public async Task<List<Category>> Categories()
        {
            if (!Barrel.Current.IsExpired(CacheKeys.CATEGORY_KEY))
            {
                return Barrel.Current.Get<List<Category>>(CacheKeys.CATEGORY_KEY);
            }

            var response = await new GetCategoriesRQ
            {
                SessionID = await TokenResource.Instance.Terminal()
            }.Send();
            if (!response.Success)
            {
                return new List<Category>();
            }

            Barrel.Current.Add(CacheKeys.CATEGORY_KEY, response.CategoryList, TimeSpan.FromDays(1));
            return response.CategoryList;
        }
    }
}
