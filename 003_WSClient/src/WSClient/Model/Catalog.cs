/*
 * Data class for a catalog with an ID, a description and two boolean flags held in CatalogFlag.
 */
using Newtonsoft.Json;

namespace WSClient.Model
{
    public class Catalog
    {
        public long Id { set; get; }

        public string Description { set; get; }

        public CatalogFlag Flags { set; get; }
    }

    public class CatalogFlag
    {
        public bool Enable { set; get; }

        public bool Validate { set; get; }
    }
}
