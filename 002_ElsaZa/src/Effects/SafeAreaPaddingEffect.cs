using Xamarin.Forms;

namespace ElsaZa.Effects
{
    /// <summary>
    /// Pads a layout out of the phone's notch and bars; IsTabBar marks layouts that sit above the
    /// tab bar. The platform projects carry the effect itself, so elsewhere it changes nothing.
    /// </summary>
    public class SafeAreaPaddingEffect : RoutingEffect
    {
        public bool IsTabBar { get; set; }

        public SafeAreaPaddingEffect() : base("ElsaZa.SafeAreaPaddingEffect")
        {
        }
    }
}
