/*
 * Button subclass starting with a rounded red look, white bold text, 40 units tall, vertically
 * centered.
 */
using Xamarin.Forms;

namespace ElsaZa.Controls
{
    public class RoundedButton : Button
    {
        public RoundedButton()
        {
            // These are constructor defaults, so later property assignments override them.
            CornerRadius = 20;
            BorderWidth = 1;
            TextColor = Color.White;
            BackgroundColor = Color.Red;
            BorderColor = Color.Red;
            HeightRequest = 40;
            VerticalOptions = LayoutOptions.Center;
            FontAttributes = FontAttributes.Bold;
        }
    }
}
