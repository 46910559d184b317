/*
 * Works like a hyperlink span, but prefixes Url with tel: so a tap asks the platform to dial.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace ElsaZa.Controls
{
    public class HyperlinkTelSpan : Span
    {
        public static readonly BindableProperty UrlProperty =
          BindableProperty.Create("Url", typeof(string), typeof(HyperlinkTelSpan),
            default(string));

        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }

        public HyperlinkTelSpan()
        {
            object paragraph;
            // TextColor below is a local value, so it overrides any text color the Paragraph2
            // style sets.
            Application.Current.Resources.TryGetValue("Paragraph2", out paragraph);
            Style = (Style)paragraph;

            object value2;
            Application.Current.Resources.TryGetValue("ClassicCoke", out value2);
            TextColor = (Color)value2;

            TextDecorations = TextDecorations.Underline;
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () => await Launcher.OpenAsync("tel:" + Url))
            });
        }
    }
}
