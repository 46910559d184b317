/*
 * Wraps the CategoryOffer list in Items, null until assigned.
 */
using System.Collections.Generic;

namespace WSClient.Model.Alianzas
{
    public class CategoryOfferContainer
    {
        public CategoryOfferContainer() { }
        public List<CategoryOffer> Items { get; set; }
    }
}
