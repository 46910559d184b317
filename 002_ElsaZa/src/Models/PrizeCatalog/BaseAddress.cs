namespace ElsaZa.Models.PrizeCatalog
{
    /// <summary>
    /// An address the customer's prizes can be sent to.
    /// </summary>
    public class BaseAddress
    {
        public string Description { get; set; }
        public string Name { get; set; }
        public bool Selected { get; set; }
    }

    /// <summary>
    /// A postal address (street, zip code and the three geographic levels by name).
    /// </summary>
    public class PhysicalAddress : BaseAddress
    {
        public string Street { get; set; }
        public string ZipCode { get; set; }
        public string Colony { get; set; }
        public string Municipality { get; set; }
        public string State { get; set; }
    }
}
