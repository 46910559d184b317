/*
 * Promotion text and image, where the UrlImage setter substitutes a demo image name for null.
 */
namespace WSClient.Model
{
    public class Promotion
    {
        private string _urlImage;
        public long Id { get; set; }
        public string Description { get; set; }
        public string SummaryText { get; set; }
        public string FullText { get; set; }
        public string UrlImage {
            get
            {
                return _urlImage;
            }
            set
            {
                // Only null is replaced: an empty string is kept as it is, and a Promotion whose
                // UrlImage is never set still reads null.
                _urlImage = value == null ? "img_demo_promocion.png" : value;
            }
        }
    }
}
