/*
 * Holds the editor's border settings as bindable properties, so styles and bindings can set them
 * and the platform renderers can read them. The class adds no behaviour of its own.
 */
using Xamarin.Forms;

namespace ElsaZa.Controls
{
    /// <summary>
    /// The form's editor: an EditorPlus with the border the platform renderers draw (thickness,
    /// colour, rounded corners), as StandardEntry has it.
    /// </summary>
    public class StandardEditor : EditorPlus
    {
        /// <summary>
        /// Thickness and corner radius are whole numbers. The defaults (0, transparent, 0) leave
        /// the border unset until a page or style gives values, and TwoWay lets a binding receive
        /// the values back.
        /// </summary>
        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(StandardEditor), 0, defaultBindingMode: BindingMode.TwoWay);

        public int BorderThickness
        {
            get => (int)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(StandardEditor), Color.Transparent, defaultBindingMode: BindingMode.TwoWay);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(StandardEditor), 0, defaultBindingMode: BindingMode.TwoWay);

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
