/*
 * A transparent, borderless button with red text that drops to half opacity while pressed, via a
 * visual state group attached at the end of construction.
 */
using Xamarin.Forms;

namespace ElsaZa.Controls
{
    public class LinkButton : Button
    {
        public LinkButton()
        {
            BackgroundColor = Color.Transparent;
            BorderColor = Color.Transparent;
            TextColor = Color.Red;

            var commonStates = new VisualStateGroup { Name = "ButtonStates" };

            var normalState = new VisualState { Name = "Normal" };
            normalState.Setters.Add(new Setter { Property = Button.OpacityProperty, Value = 1 });
            commonStates.States.Add(normalState);

            var pressedState = new VisualState { Name = "Pressed" };
            pressedState.Setters.Add(new Setter { Property = Button.OpacityProperty, Value = 0.5 });
            commonStates.States.Add(pressedState);
            // The spacing of -2 pulls the text two units toward an image placed on its left.
            ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, -2); // Horizontal spacing between image/text

            object paragraph;
            Application.Current.Resources.TryGetValue("Paragraph2", out paragraph);
            Style = (Style)paragraph;

            // These are local values, so they override any margin or padding in the Paragraph2
            // style.
            Margin = new Thickness(0);
            Padding = new Thickness(0);

            // The Normal and Pressed states take effect only once the group is attached here.
            VisualStateManager.GetVisualStateGroups(this).Add(commonStates);
        }
    }
}
