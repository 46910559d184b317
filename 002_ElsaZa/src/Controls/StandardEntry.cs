/*
 * Extends the text entry with bindable appearance settings for border thickness, border color,
 * corner radius and padding, stored through GetValue and SetValue with no logic of their own here.
 */
using Xamarin.Forms;

namespace ElsaZa.Controls
{
    [System.ComponentModel.DesignTimeVisible(true)]
    public class StandardEntry : Entry
    {
        /// <summary>
        /// SmsCode and TintColor are plain properties, not bindable, so a binding cannot target
        /// them and a change raises no property notification.
        /// </summary>
        public bool SmsCode { get; set; }
        public Color TintColor { get; set; }
        public static BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(StandardEntry), 0, BindingMode.TwoWay);
        public int BorderThickness
        {
            get => (int)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }
        public static BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(StandardEntry), Color.Transparent, BindingMode.TwoWay);
        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
        public static BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(StandardEntry), 0, BindingMode.TwoWay);
        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
        /// <summary>
        /// Padding defaults to 5 on every side, while border thickness and corner radius default to
        /// 0 and border color to transparent.
        /// </summary>
        public static BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(StandardEntry), new Thickness(5), BindingMode.TwoWay);
        public new Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }
    }
}
