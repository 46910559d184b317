/*
 * Plain data holder with a name and a shop string.
 */
namespace ElsaZa.Models.Client
{
    public class LastSearch
    {
        public string Name { get; set; }
        public string Shop { get; set; }
    }
}
