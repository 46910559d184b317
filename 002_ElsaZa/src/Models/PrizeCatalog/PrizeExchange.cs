using System;

namespace ElsaZa.Models.PrizeCatalog
{
    /// <summary>
    /// A redeemed prize the customer can still review: the prize, when it was redeemed and the
    /// movement that delivered it.
    /// </summary>
    public class PrizeExchange
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }
        public DateTime Date { get; set; }
        public long CatalogId { get; set; }
        public string Code { get; set; }
        public long MovementId { get; set; }
    }
}
