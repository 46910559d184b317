namespace bravovan.Model
{
    /// <summary>
    /// A prize of a catalog as the wish list names it.
    /// </summary>
    public class Prize
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public long CatalogId { get; set; }
        public int Status { get; set; }
        public string PathImage { get; set; }
    }
}
