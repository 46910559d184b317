/*
 * A tappable, underlined text span that hands its Url to the platform launcher when tapped, with
 * style and color taken from application resources.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace ElsaZa.Controls
{
    public class HyperlinkSpan : Span
    {
        /// <summary>
        /// Bindable so Url can be set from XAML or bindings; until set it is null.
        /// </summary>
        public static readonly BindableProperty UrlProperty =
          BindableProperty.Create("Url", typeof(string), typeof(HyperlinkSpan),
            default(string));

        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }

        public HyperlinkSpan()
        {
            object paragraph;
            // Resources are looked up once, at construction, so Application.Current must already
            // hold these keys.
            Application.Current.Resources.TryGetValue("Paragraph2", out paragraph);
            Style = (Style)paragraph;

            object value2;
            Application.Current.Resources.TryGetValue("ClassicCoke", out value2);
            TextColor = (Color)value2;

            TextDecorations = TextDecorations.Underline;
            // Url is read when the tap happens, so a later binding change is still used.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () => await Launcher.OpenAsync(Url))
            });
        }
    }
}
