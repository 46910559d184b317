namespace ElsaZa.Models.PrizeCatalog
{
    /// <summary>
    /// An address the customer can pick (for shipping); Selected marks the chosen one.
    /// </summary>
    public class BaseAddress
    {
        public string Description { get; set; }
        public bool Selected { get; set; }
    }
}
