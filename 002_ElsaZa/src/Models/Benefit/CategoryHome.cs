/*
 * Plain data holder for a category: a numeric Id and two separate name strings.
 */
namespace ElsaZa.Models.Benefit
{
    public class CategoryHome
    {
        public long Id { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
    }
}
