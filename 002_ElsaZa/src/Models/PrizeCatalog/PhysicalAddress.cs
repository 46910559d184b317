namespace ElsaZa.Models.PrizeCatalog
{
    /// <summary>
    /// A postal address: addressee, street and zip code, and the names of its colony,
    /// municipality and state.
    /// </summary>
    public class PhysicalAddress : BaseAddress
    {
        public string Name { get; set; }
        public string Street { get; set; }
        public string ZipCode { get; set; }
        public string Colony { get; set; }
        public string Municipality { get; set; }
        public string State { get; set; }
    }
}
