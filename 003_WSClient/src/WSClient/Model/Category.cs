/*
 * Data class for a category whose flags object holds a raw long value alongside separate seller
 * and dealer booleans.
 */
using Newtonsoft.Json;

namespace WSClient.Model
{
    public class Category
    {
        public int Id { set; get; }

        public string Name { set; get; }

        public CategoryFlags Flags { set; get; }
    }

    public class CategoryFlags
    {
        public long Flags { set; get; }

        public bool SellerCategory { set; get; }

        public bool DealerCategory { set; get; }
    }
}
