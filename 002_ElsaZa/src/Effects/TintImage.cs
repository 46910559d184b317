using Xamarin.Forms;

namespace ElsaZa.Effects
{
    /// <summary>
    /// Tints an image with TintColor. The platform projects carry the effect itself, so elsewhere
    /// it changes nothing.
    /// </summary>
    public class TintImage : RoutingEffect
    {
        public Color TintColor { get; set; }

        public TintImage() : base("ElsaZa.TintImage")
        {
        }
    }
}
