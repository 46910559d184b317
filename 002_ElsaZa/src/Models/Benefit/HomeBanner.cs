/*
 * Plain data holder pairing a banner image URL with a category id kept as a string.
 */
namespace ElsaZa.Models.Benefit
{
    public class HomeBanner
    {
        public string ImageURL { get; set; }
        public string CategoryId { get; set; }
    }
}
