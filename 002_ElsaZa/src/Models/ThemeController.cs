using Xamarin.Forms;

namespace ElsaZa.Models
{
    /// <summary>
    /// Colours of the page headers. SetMain picks the app's own gradient, Deg1 to Deg3 of the
    /// colour dictionary; BaseLayout paints every header with MainHeaderGradient.
    /// </summary>
    public class ThemeController
    {
        public static ThemeController Shared { get; } = new ThemeController();

        private Color[] _header;

        private ThemeController() { }

        public void SetMain()
        {
            _header = new[] { ResourceColor("Deg1"), ResourceColor("Deg2"), ResourceColor("Deg3") };
        }

        /// <summary>
        /// A new brush each time, since a brush belongs to the one element it paints.
        /// </summary>
        public Brush MainHeaderGradient()
        {
            if (_header == null)
            {
                SetMain();
            }

            return new LinearGradientBrush(new GradientStopCollection
            {
                new GradientStop(_header[0], 0.1f),
                new GradientStop(_header[1], 0.5f),
                new GradientStop(_header[2], 1f)
            }, new Point(0, 0), new Point(0, 1));
        }

        private static Color ResourceColor(string key)
        {
            return Application.Current.Resources.TryGetValue(key, out var value) ? (Color)value : Color.Default;
        }
    }
}
