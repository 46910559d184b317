/*
 * Wraps a Xamarin.Forms Picker with a floating label (title inside labelContainer), an alert label
 * and an alert icon. Each bindable property copies its value straight into these child controls
 * through its propertyChanged callback. A picker selection flows from picker_SelectedIndexChanged
 * into the two-way SelectedItem, which raises SelectedIndexChanged and lifts the label into title
 * position. The focus handlers animate the label between placeholder position (0,0, font 16) and
 * title position (-5,-31, font 14), but only while no item is selected. ShowMessage restyles the
 * field from the current AlertMessageColor and FieldColor, so set those colors before toggling it.
 */
using System;
using System.Collections;
using ElsaZa.Models.Entry;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Task = System.Threading.Tasks.Task;
using TaskCompletionSource = System.Threading.Tasks.TaskCompletionSource<bool>;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ElsaZa.Views.Templates.Entry
{
    public partial class PickerFormView : ContentView 
    {
        #region Fields
        /// <summary>
        /// Font size of the label while it sits inside the field as a placeholder.
        /// SelectedItemPropertyChanged compares title.FontSize with this value to decide whether
        /// the label still needs lifting.
        /// </summary>
        private const int PlaceholderFontSize = 16;
        private const int TitleFontSize = 14;
        /// <summary>
        /// Offsets, in device units, that move labelContainer up and to the left when the label
        /// becomes a title above the field.
        /// </summary>
        private const int TopMargin = -31;
        private const int LeftMargin = -5;
        #endregion

        #region Constructors
        public PickerFormView()
        {
            // Must run before the platform call below, because it creates the picker, title and
            // other named children that every callback here writes to.
            InitializeComponent();

            // Configure picker to not jump to previously selected value on open.
            picker.On<iOS>().SetUpdateMode(UpdateMode.WhenFinished);
        }
        #endregion

        #region Events
        public event EventHandler<EventArgs> Focused;
        public event EventHandler<EventArgs> Unfocused;
        public event EventHandler<EventArgs> TextChanged;
        #endregion

        #region Properties (BindableProperties)

        /// <summary>
        /// Writes title.Text. Field also writes title.Text, so whichever of the two changes last
        /// decides the label shown.
        /// </summary>
        public static BindableProperty LabelProperty =
       BindableProperty.Create(nameof(Label),
                        typeof(string),
                      typeof(PickerFormView),
            default(string), BindingMode.OneWay,
            propertyChanged: LabelPropertyChanged);

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        static void LabelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PickerFormView)bindable;
            control.title.Text = (string)newValue;
        }

        /// <summary>
        /// Becomes the picker's BorderColor, and also the border and title color that
        /// ShowMessagePropertyChanged restores when ShowMessage goes back to false.
        /// </summary>
        public static BindableProperty FieldColorProperty =
       BindableProperty.Create(nameof(FieldColor),
                        typeof(Color),
                      typeof(PickerFormView),
            null, BindingMode.OneWay,
            propertyChanged: FieldColorPropertyChanged);

        public Color FieldColor
        {
            get { return (Color)GetValue(FieldColorProperty); }
            set { SetValue(FieldColorProperty, value); }
        }

        static void FieldColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PickerFormView)bindable;
            control.picker.BorderColor = (Color)newValue;
        }

        public static BindableProperty FieldTextColorProperty =
       BindableProperty.Create(nameof(FieldTextColor),
                        typeof(Color),
                      typeof(PickerFormView),
            null, BindingMode.OneWay,
            propertyChanged: FieldTextColorPropertyChanged);

        public Color FieldTextColor
        {
            get { return (Color)GetValue(FieldTextColorProperty); }
            set { SetValue(FieldTextColorProperty, value); }
        }

        /// <summary>
        /// Sets the selected-value text and the placeholder title of the picker to the same color.
        /// </summary>
        static void FieldTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PickerFormView)bindable;
            control.picker.TextColor = (Color)newValue;
            control.picker.TitleColor = (Color)newValue;
        }

        public static BindableProperty FieldBorderColorProperty =
       BindableProperty.Create(nameof(FieldBorderColor),
                        typeof(Color),
                      typeof(PickerFormView),
            null, BindingMode.OneWay,
            propertyChanged: FieldBorderColorPropertyChanged);

        public Color FieldBorderColor
        {
            get { return (Color)GetValue(FieldBorderColorProperty); }
            set { SetValue(FieldBorderColorProperty, value); }
        }

        /// <summary>
        /// Writes BackgroundColor and TitleColor, not BorderColor. It therefore overlaps
        /// FieldBackGroudColor and FieldTextColor, and whichever property changed last wins.
        /// </summary>
        static void FieldBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PickerFormView)bindable;
            control.picker.BackgroundColor = (Color)newValue;
            control.picker.TitleColor = (Color)newValue;
        }

        public static BindableProperty LabelColorProperty =
       BindableProperty.Create(nameof(LabelColor),
                        typeof(Color),
                      typeof(PickerFormView),
            null, BindingMode.OneWay,
            propertyChanged: LabelColorPropertyChanged);

        public Color LabelColor
        {
            get { return (Color)GetValue(LabelColorProperty); }
            set { SetValue(LabelColorProperty, value); }
        }

        static void LabelColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PickerFormView)bindable;
            control.title.TextColor = (Color)newValue;
        }

        public static BindableProperty FieldBackGroudColorProperty =
       BindableProperty.Create(nameof(FieldBackGroudColor),
                        typeof(Color),
                      typeof(PickerFormView),
            null, BindingMode.OneWay,
            propertyChanged: FieldBackGroudColorPropertyChanged);

        public Color FieldBackGroudColor
        {
            get { return (Color)GetValue(FieldBackGroudColorProperty); }
            set { SetValue(FieldBackGroudColorProperty, value); }
        }

        static void FieldBackGroudColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PickerFormView)bindable;
            control.picker.BackgroundColor = (Color)newValue;
        }
        public static BindableProperty AlertMessageColorProperty =
            BindableProperty.Create(nameof(AlertMessageColor),
                typeof(Color),
                typeof(PickerFormView),
                null, BindingMode.OneWay,
                propertyChanged: AlertMessageColorPropertyChanged);

        public Color AlertMessageColor
        {
            get { return (Color)GetValue(AlertMessageColorProperty); }
            set { SetValue(AlertMessageColorProperty, value); }
        }

        /// <summary>
        /// Changing this color does not repaint the picker border or the title while ShowMessage is
        /// already true, because those are read only when ShowMessage changes.
        /// </summary>
        static void AlertMessageColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            PickerFormView view = bindable as PickerFormView;
            view.alertLabel.TextColor = (Color)newValue;
            view.selectRow.TintColor = (Color) newValue;
        }

        public static BindableProperty FieldProperty =
            BindableProperty.Create(nameof(Field),
                typeof(PickerEntry), typeof(PickerFormView), default(PickerEntry),
                propertyChanged: FieldPropertyChanged, defaultBindingMode: BindingMode.OneWay);

        public PickerEntry Field
        {
            get { return (PickerEntry)GetValue(FieldProperty); }
            set { SetValue(FieldProperty, value); }
        }

        /// <summary>
        /// A null entry is ignored, so the title and any handlers attached earlier are left as they
        /// were. Each non-null entry adds one more SelectedIndexChanged handler that calls Validate
        /// on that entry. Handlers from earlier assignments are not detached here.
        /// </summary>
        static void FieldPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = bindable as PickerFormView;
            if (newValue == null)
                return;
            picker.title.Text = ((PickerEntry)newValue).Label;
            picker.picker.SelectedIndexChanged += (object sender, EventArgs e) =>
            {
                ((PickerEntry)newValue).Validate();
            };
        }

        public static BindableProperty ShowMessageProperty =
            BindableProperty.Create(nameof(ShowMessage),
                                    typeof(bool),
                                    typeof(PickerFormView),
                                    null,
                                    BindingMode.OneWay,
                                    propertyChanged: ShowMessagePropertyChanged);
        public bool ShowMessage
        {
            get { return (Boolean)GetValue(ShowMessageProperty); }
            set { SetValue(ShowMessageProperty, value); }
        }
        /// <summary>
        /// When true, shows the alert label and icon, sets border thickness 2, and paints the
        /// border and title in AlertMessageColor. When false, hides them, sets thickness 1, and
        /// uses FieldColor, whatever those properties hold at that moment.
        /// </summary>
        private static void ShowMessagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            PickerFormView view = (PickerFormView)bindable;
            view.alertLabel.IsVisible = (Boolean)newValue;
            view.icoAlert.IsVisible = (Boolean)newValue;
            if ((Boolean)newValue)
            {
                view.picker.BorderColor = view.AlertMessageColor;
                view.picker.BorderThickness = 2;
                view.title.TextColor = view.AlertMessageColor;
            }
            else
            {
                view.picker.BorderColor = view.FieldColor;
                view.picker.BorderThickness = 1;
                view.title.TextColor = view.FieldColor;
            }
        }

        /// <summary>
        /// Plain CLR property forwarding to the inner picker, with no BindableProperty behind it.
        /// It can be assigned, but it cannot be the target of a binding.
        /// </summary>
        public BindingBase ItemDisplayBinding
        {
            get => picker.ItemDisplayBinding;
            set => picker.ItemDisplayBinding = value;
        }

        public static BindableProperty SelectedItemProperty =
            BindableProperty.Create(propertyName: nameof(SelectedItem),
                returnType: typeof(IPickerObjectSelected), declaringType: typeof(PickerFormView),
                propertyChanged: SelectedItemPropertyChanged, defaultBindingMode: BindingMode.TwoWay);

        public IPickerObjectSelected SelectedItem
        {
            get => (IPickerObjectSelected)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Pushes the value into the inner picker, then jumps the label to title position without
        /// animation if it is still at placeholder size. For example, at font 16 it sets
        /// TranslationX to -5, TranslationY to -31 and the font to 14; later changes see 14 and
        /// skip this step. Setting null does not move the label back.
        /// </summary>
        private static void SelectedItemPropertyChanged(BindableObject bindable, object oldValue,
            object newValue)
        {
            var view = (PickerFormView)bindable;
            view.picker.SelectedItem = (IPickerObjectSelected)newValue;

            // An exact comparison works because the font is assigned exactly 16 or 14. A value
            // part-way through a SizeTo animation matches neither size and skips the lift.
            if (view.title.FontSize == PlaceholderFontSize)
            {
                view.labelContainer.TranslationX = LeftMargin;
                view.labelContainer.TranslationY = TopMargin;
                view.title.FontSize = TitleFontSize;
            }
        }
        /// <summary>
        /// Reads the sending Picker. It ignores index -1 (no selection) and otherwise takes the
        /// item at that index from ItemsSource. The cast throws if the item does not implement
        /// IPickerObjectSelected.
        /// </summary>
        private void picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (sender as Xamarin.Forms.Picker);
            int selectedIndex = picker.SelectedIndex;

            if (selectedIndex != -1)
            {
                // Assigning SelectedItem runs SelectedItemPropertyChanged, which writes the same
                // item back into the picker and lifts the label if needed before the event below
                // fires.
                SelectedItem = (IPickerObjectSelected)picker.ItemsSource[selectedIndex];
                SelectedIndexChanged?.Invoke(this, new ItemSelectedChangeArgs { Id = SelectedItem });
            }
        }

        public static BindableProperty ItemsProperty =
            BindableProperty.Create(propertyName: nameof(Items),
                returnType: typeof(IList), declaringType: typeof(PickerFormView),
                propertyChanged: ItemsPropertyChanged, defaultBindingMode: BindingMode.TwoWay);

        public IList Items
        {
            get => (IList)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        /// <summary>
        /// The given IList becomes the picker's ItemsSource directly, so
        /// picker_SelectedIndexChanged indexes into this same list.
        /// </summary>
        private static void ItemsPropertyChanged(BindableObject bindable, object oldValue,
            object newValue)
        {
            var view = (PickerFormView)bindable;
            view.picker.ItemsSource = (IList)newValue;
        }

        /// <summary>
        /// Read only when RequiredField changes, so it must be set before RequiredField to take
        /// effect.
        /// </summary>
        public string RequiredMessage { get; set; }

        public static BindableProperty RequiredFieldProperty =
            BindableProperty.Create(nameof(RequiredField),
                typeof(bool), typeof(PickerFormView), null,
                propertyChanged: RequiredFieldPropertyChanged, defaultBindingMode: BindingMode.OneWay);

        public bool RequiredField
        {
            get { return (bool)GetValue(RequiredFieldProperty); }
            set { SetValue(RequiredFieldProperty, value); }
        }

        static void RequiredFieldPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = bindable as PickerFormView;
            // true shows RequiredMessage as the picker's placeholder title; false shows the fixed
            // "Selecciona" text.
            picker.picker.Title = (bool)newValue ? picker.RequiredMessage : "Selecciona";
        }

        #endregion

        #region Methods (Event Handlers - BindableField)

        public event EventHandler<ItemSelectedChangeArgs> SelectedIndexChanged;
        /// <summary>
        /// Carries the selected object itself in Id, taken from SelectedItem after it was updated.
        /// </summary>
        public class ItemSelectedChangeArgs : EventArgs
        {
            public IPickerObjectSelected Id { get; set; }
        }



        /// <summary>
        /// With an item selected, the label is already in title position, so focusing leaves it
        /// there.
        /// </summary>
        async void Handle_Focused(object sender, FocusEventArgs e)
        {
            if (SelectedItem == null)
            {
                await TransitionToTitle(true);
            }
        }

        /// <summary>
        /// Returns the label to placeholder position on focus loss only when nothing is selected. A
        /// chosen value keeps the label raised.
        /// </summary>
        async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            if (SelectedItem == null)
            {
                await TransitionToPlaceholder(true);
            }
        }

        /// <summary>
        /// Runs the 100 ms move back to 0,0 and the font change to 16 together, and completes when
        /// both finish. The non-animated branch sets the same end state at once.
        /// </summary>
        async Task TransitionToPlaceholder(bool animated)
        {
            if (animated)
            {
                Task moveLabel = this.labelContainer.TranslateTo(0, 0, 100);
                Task sizeFont = SizeTo(PlaceholderFontSize);
                await Task.WhenAll(moveLabel, sizeFont);
            }
            else
            {
                this.labelContainer.TranslationX = 0;
                this.labelContainer.TranslationY = 0;
                this.title.FontSize = PlaceholderFontSize;
            }
        }

        /// <summary>
        /// The animated branch ends at X -5, Y -31 with font 14. The non-animated branch places the
        /// container at X 0, Y -30 instead.
        /// </summary>
        async Task TransitionToTitle(bool animated)
        {
            if (animated)
            {
                Task moveLabel = this.labelContainer.TranslateTo(LeftMargin, TopMargin, 100);
                Task sizeFont = SizeTo(TitleFontSize);
                await Task.WhenAll(moveLabel, sizeFont);
            }
            else
            {
                this.labelContainer.TranslationX = 0;
                this.labelContainer.TranslationY = TopMargin + 1;
                this.title.FontSize = TitleFontSize;
            }
        }

        /// <summary>
        /// Animates title.FontSize linearly from its current value to fontSize over 100 ms,
        /// stepping every 5 ms. For example, 16 to 14 gives about 20 ticks of 0.1 each. The
        /// returned task completes when the finished callback fires, and its result is that
        /// callback's cancelled flag.
        /// </summary>
        Task SizeTo(int fontSize)
        {
            TaskCompletionSource tcs = new TaskCompletionSource();
            Action<double> callback = input => this.title.FontSize = input;
            double startingHeight = this.title.FontSize;
            double endingHeight = fontSize;
            uint rate = 5;
            uint length = 100;
            Easing easing = Easing.Linear;
            this.title.Animate("invis", callback, startingHeight, endingHeight, rate, length, easing, (v, c) => tcs.SetResult(c));

            return tcs.Task;
        }
        void picker_BindingContextChanged(object sender, System.EventArgs e)
        {
        }
        #endregion
    }
}
