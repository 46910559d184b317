/*
 * A five-star rating display: the XAML-defined images start1 to start5 are switched between an
 * active and a default star icon whenever the bindable Number property changes.
 * InitializeComponent must run before any Number change is handled, because the change handler
 * writes straight to those generated image fields.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatedView : ContentView
    {
        public RatedView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Bound one-way from the source into the control, and every change is routed to
        /// NumberPropertyChanged, which is the only place the star images are updated.
        /// </summary>
        public static readonly BindableProperty NumberProperty =
            BindableProperty.Create(nameof(Number),
                typeof(short),
                typeof(RatedView), null, defaultBindingMode: BindingMode.OneWay,
                propertyChanged: NumberPropertyChanged);
        public short Number
        {
            get => (short)GetValue(NumberProperty);
            set => SetValue(NumberProperty, value);
        }
        static void NumberPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var Control = (RatedView)bindable;
            // Each star n is lit when Number is at least n, so Number 3 lights stars 1 to 3 and
            // leaves 4 and 5 default. Zero or a negative value lights none, and anything above 5
            // lights all five.
            if(Control.Number >= 1)
            {
                Control.start1.Source = "ico_star_active";
            }
            else
            {
                Control.start1.Source = "ico_star_default";
            }
            if (Control.Number >= 2)
            {
                Control.start2.Source = "ico_star_active";
            }
            else
            {
                Control.start2.Source = "ico_star_default";
            }
            if (Control.Number >= 3)
            {
                Control.start3.Source = "ico_star_active";
            }
            else
            {
                Control.start3.Source = "ico_star_default";
            }
            if (Control.Number >= 4)
            {
                Control.start4.Source = "ico_star_active";
            }
            else
            {
                Control.start4.Source = "ico_star_default";
            }
            if (Control.Number >= 5)
            {
                Control.start5.Source = "ico_star_active";
            }
            else
            {
                Control.start5.Source = "ico_star_default";
            }
        }
    }
}
