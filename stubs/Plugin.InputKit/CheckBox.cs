// Stand-in for the Plugin.InputKit package, which no registry serves (XAML names the assembly
// Plugin.InputKit). The box is drawn by the package's own layout; here CheckBox is a plain view
// that holds its state and text, and raises CheckChanged when IsChecked changes.
using System;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    /// <summary>
    /// A check box with a label.
    /// </summary>
    public class CheckBox : View
    {
        /// <summary>
        /// The look of the box.
        /// </summary>
        public enum CheckType
        {
            Box
        }

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((CheckBox)bindable).CheckChanged?.Invoke(bindable, EventArgs.Empty));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBox), null);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CheckBox), Color.Default);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(CheckBox), Color.Default);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CheckBox), Color.Default);

        public static readonly BindableProperty BoxSizeRequestProperty =
            BindableProperty.Create(nameof(BoxSizeRequest), typeof(double), typeof(CheckBox), -1d);

        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(CheckType), typeof(CheckBox), CheckType.Box);

        /// <summary>
        /// Raised each time IsChecked changes.
        /// </summary>
        public event EventHandler CheckChanged;

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public double BoxSizeRequest
        {
            get { return (double)GetValue(BoxSizeRequestProperty); }
            set { SetValue(BoxSizeRequestProperty, value); }
        }

        public CheckType Type
        {
            get { return (CheckType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }
    }
}
