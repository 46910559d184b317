using ElsaZa.Models.Entry;

namespace ElsaZa.Models.PrizeCatalog
{
    /// <summary>
    /// A prize catalog of the customer (customer area's GetCatalogsByCustomer), as a picker
    /// option of the catalog filter.
    /// </summary>
    public class Catalog : IPickerObjectSelected
    {
        public long Id { get; set; }
        public string Name { get; set; }

        public string GetDescription()
        {
            return Name;
        }

        public long GetSelectedId()
        {
            return Id;
        }
    }
}
