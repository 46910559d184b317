/*
 * A Picker subclass that adds bindable corner radius, border thickness, padding and border color
 * values, so they can be set or bound from XAML or code. The class only stores these values; it
 * does not draw anything with them itself.
 */
using Xamarin.Forms;

namespace ElsaZa.Controls
{
    public class StandardPicker : Picker
    {
        
        /// <summary>
        /// Defaults to 0 and binds two-way, like the other properties here, so a bound source also
        /// receives values set on the control.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius),
                typeof(int),
                typeof(StandardPicker), 0, defaultBindingMode: BindingMode.TwoWay);

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }


        public static readonly BindableProperty BorderThicknessProperty =
          BindableProperty.Create(nameof(BorderThickness),
              typeof(int),
              typeof(StandardPicker), 0, defaultBindingMode: BindingMode.TwoWay);

        public int BorderThickness
        {
            get => (int)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }


        //padding
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding),
                typeof(Thickness),
                typeof(StandardPicker), (Thickness)5d, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The default is the double 5 cast to Thickness, which gives a uniform 5 on the left, top,
        /// right and bottom.
        /// </summary>
        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        //bordercolor
        public new static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor),
                typeof(Color),
                typeof(StandardPicker), Color.Transparent, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Declared with new, so it hides any inherited member of the same name and is backed by
        /// this class's own BorderColorProperty, defaulting to transparent.
        /// </summary>
        public new Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }
}
