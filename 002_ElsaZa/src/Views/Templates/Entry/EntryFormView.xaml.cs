/*
 * Builds a floating-label text field around the named entry, title, alertLabel, selectRow and
 * requiredMessage elements. The bindable properties push colours, read-only state, the field's
 * label and masking, and the message's visibility onto those elements from their change callbacks.
 * Text is two-way: a bound value is written into the entry and lifts the label without animation
 * when the entry is unfocused, and typing writes back into Text and raises TextChanged. Focus
 * changes move the label through Transition, up on focus and back down on unfocus, only while the
 * text is empty, and the Focused and Unfocused events follow any animation.
 */
using ElsaZa.Controls;
using ElsaZa.Models.Entry;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ElsaZa.Views.Templates.Entry
{
    /// <summary>
    /// A form field: a <see cref="StandardEntry"/> whose label rests inside the box as its
    /// placeholder and moves above it while the box has focus or text, and the field's message
    /// below it. The field (a <see cref="BaseEntry"/>) gives the label and the message; password
    /// fields are masked.
    /// </summary>
    /// <seealso cref="ContentView" />
    public partial class EntryFormView : ContentView
    {
        /// <summary>
        /// Label sizes and offsets for its two resting places: inside the box at size 16 with no
        /// offset, or at size 14 moved 5 left and 31 up so it sits above the box.
        /// </summary>
        private const int PlaceholderFontSize = 16;
        private const int TitleFontSize = 14;
        private const int TopMargin = -31;
        private const int LeftMargin = -5;

        /// <summary>
        /// Set by the focus handlers after any label animation and after the Focused or Unfocused
        /// event; it has no change callback, so setting it from outside moves nothing.
        /// </summary>
        public static BindableProperty IsFocusProperty = BindableProperty.Create(nameof(IsFocus), typeof(bool), typeof(EntryFormView), default(bool), BindingMode.OneWay);

        /// <summary>
        /// Each colour property copies its new value onto one or two named elements in its change
        /// callback; none of them reads the value back later.
        /// </summary>
        public static BindableProperty FieldColorProperty = BindableProperty.Create(nameof(FieldColor), typeof(Color), typeof(EntryFormView), null, BindingMode.OneWay, null, FieldColorPropertyChanged);

        public static BindableProperty FieldTextColorProperty = BindableProperty.Create(nameof(FieldTextColor), typeof(Color), typeof(EntryFormView), null, BindingMode.OneWay, null, FieldTextColorPropertyChanged);

        public static BindableProperty FieldBorderColorProperty = BindableProperty.Create(nameof(FieldBorderColor), typeof(Color), typeof(EntryFormView), null, BindingMode.OneWay, null, FieldBorderColorPropertyChanged);

        public static BindableProperty LabelColorProperty = BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(EntryFormView), null, BindingMode.OneWay, null, LabelColorPropertyChanged);

        public static BindableProperty FieldBackGroudColorProperty = BindableProperty.Create(nameof(FieldBackGroudColor), typeof(Color), typeof(EntryFormView), null, BindingMode.OneWay, null, FieldBackGroudColorPropertyChanged);

        public static BindableProperty AlertMessageColorProperty = BindableProperty.Create(nameof(AlertMessageColor), typeof(Color), typeof(EntryFormView), null, BindingMode.OneWay, null, AlertMessageColorPropertyChanged);

        public static BindableProperty FieldProperty = BindableProperty.Create(nameof(Field), typeof(BaseEntry), typeof(EntryFormView), default(BaseEntry), BindingMode.OneWay, null, FieldPropertyChanged);

        public static BindableProperty ShowMessageProperty = BindableProperty.Create(nameof(ShowMessage), typeof(bool), typeof(EntryFormView), false, BindingMode.OneWay, null, ShowMessagePropertyChanged);

        public static BindableProperty IsReadOnlyProperty = BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(EntryFormView), false, BindingMode.OneWay, null, IsReadOnlyPropertyChanged);

        /// <summary>
        /// Two-way, so what is typed reaches the bound field's Value.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(EntryFormView), default(string), BindingMode.TwoWay, null, TextChangedProperty);

        public event EventHandler<EventArgs> TextChanged;

        /// <summary>
        /// Focused and Unfocused are raised only after the label animation, if any, has finished.
        /// </summary>
        public event EventHandler<EventArgs> Focused;

        public event EventHandler<EventArgs> Unfocused;

        public EntryFormView()
        {
            this.InitializeComponent();
        }

        public bool IsFocus
        {
            get { return (bool)GetValue(IsFocusProperty); }
            set { SetValue(IsFocusProperty, value); }
        }

        /// <summary>
        /// Colour of the text and of the border; FieldTextColor or FieldBorderColor set later
        /// change one of them.
        /// </summary>
        public Color FieldColor
        {
            get { return (Color)GetValue(FieldColorProperty); }
            set { SetValue(FieldColorProperty, value); }
        }

        private static void FieldColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var formView = (EntryFormView)bindable;
            // Sets text and border together; whichever of FieldColor, FieldTextColor and
            // FieldBorderColor changes last decides each of the two colours.
            formView.entry.TextColor = (Color)newValue;
            formView.entry.BorderColor = (Color)newValue;
        }

        public Color FieldTextColor
        {
            get { return (Color)GetValue(FieldTextColorProperty); }
            set { SetValue(FieldTextColorProperty, value); }
        }

        private static void FieldTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((EntryFormView)bindable).entry.TextColor = (Color)newValue;
        }

        public Color FieldBorderColor
        {
            get { return (Color)GetValue(FieldBorderColorProperty); }
            set { SetValue(FieldBorderColorProperty, value); }
        }

        private static void FieldBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((EntryFormView)bindable).entry.BorderColor = (Color)newValue;
        }

        public Color LabelColor
        {
            get { return (Color)GetValue(LabelColorProperty); }
            set { SetValue(LabelColorProperty, value); }
        }

        private static void LabelColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((EntryFormView)bindable).title.TextColor = (Color)newValue;
        }

        public Color FieldBackGroudColor
        {
            get { return (Color)GetValue(FieldBackGroudColorProperty); }
            set { SetValue(FieldBackGroudColorProperty, value); }
        }

        private static void FieldBackGroudColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((EntryFormView)bindable).entry.BackgroundColor = (Color)newValue;
        }

        /// <summary>
        /// Colour of the message and of its icon.
        /// </summary>
        public Color AlertMessageColor
        {
            get { return (Color)GetValue(AlertMessageColorProperty); }
            set { SetValue(AlertMessageColorProperty, value); }
        }

        private static void AlertMessageColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var formView = (EntryFormView)bindable;
            formView.alertLabel.TextColor = (Color)newValue;
            formView.selectRow.TintColor = (Color)newValue;
        }

        public BaseEntry Field
        {
            get { return (BaseEntry)GetValue(FieldProperty); }
            set { SetValue(FieldProperty, value); }
        }

        /// <summary>
        /// The field's label becomes the title and its message the message's text (as its
        /// Validate sets it); password fields are masked.
        /// </summary>
        private static void FieldPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var formView = (EntryFormView)bindable;
            var field = (BaseEntry)newValue;
            // A null field clears the title and leaves the entry unmasked.
            formView.title.Text = field?.Label;
            // Rebinding on each change keeps alertLabel on the current field rather than on the
            // page's binding context.
            formView.alertLabel.BindingContext = field;
            // Uses is, so subclasses of the two password types are masked too.
            formView.entry.IsPassword = field is PasswordEntry || field is PasswordLoginEntry;
        }

        public bool ShowMessage
        {
            get { return (bool)GetValue(ShowMessageProperty); }
            set { SetValue(ShowMessageProperty, value); }
        }

        private static void ShowMessagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var formView = (EntryFormView)bindable;
            // Only visibility changes here; what the message says comes through alertLabel's
            // binding to Field.
            formView.requiredMessage.IsVisible = (bool)newValue;
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        private static void IsReadOnlyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((EntryFormView)bindable).entry.IsReadOnly = (bool)newValue;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Text set from the bound field shows in the box, with the label moved above it.
        /// </summary>
        private static void TextChangedProperty(BindableObject bindable, object oldValue, object newValue)
        {
            var formView = (EntryFormView)bindable;
            // Writing the entry raises its TextChanged, so Handle_TextChanged sets Text to the
            // same value; a bindable property set to its current value raises no change, so the
            // round trip ends there.
            formView.entry.Text = (string)newValue;
            // Only when unfocused, because a focused entry already has its label above the box.
            // Empty text from the binding leaves the label where it is.
            if (!string.IsNullOrEmpty((string)newValue) && !formView.entry.IsFocused)
            {
                // Without animation Transition finishes at once, so the returned task needs no
                // await.
                formView.TransitionToTitle(animated: false);
            }
        }

        /// <summary>
        /// What is typed goes to Text (and so to the bound field); the page hears of it through
        /// TextChanged.
        /// </summary>
        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text is updated before the event so handlers read the new value; the update also
            // reaches the bound field through the two-way binding.
            Text = e.NewTextValue;
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        private async void Handle_Focused(object sender, FocusEventArgs e)
        {
            // With text, the label is already above the box, so only an empty field animates.
            if (string.IsNullOrEmpty(Text))
            {
                await TransitionToTitle(animated: true);
            }
            Focused?.Invoke(this, EventArgs.Empty);
            IsFocus = true;
        }

        private async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            // A field left with text keeps its label above the box; only an empty one puts it back
            // inside.
            if (string.IsNullOrEmpty(Text))
            {
                await TransitionToPlaceholder(animated: true);
            }
            Unfocused?.Invoke(this, EventArgs.Empty);
            IsFocus = false;
        }

        /// <summary>
        /// Moves the label out of the box, to the row above it.
        /// </summary>
        private Task TransitionToTitle(bool animated)
        {
            return Transition(LeftMargin, TopMargin, TitleFontSize, animated);
        }

        /// <summary>
        /// Puts the label back inside the box, where it reads as the placeholder.
        /// </summary>
        private Task TransitionToPlaceholder(bool animated)
        {
            return Transition(0, 0, PlaceholderFontSize, animated);
        }

        private Task Transition(double x, double y, int fontSize, bool animated)
        {
            // Used when text arrives from the binding while unfocused, so the label lands above
            // the box without motion.
            if (!animated)
            {
                labelContainer.TranslationX = x;
                labelContainer.TranslationY = y;
                title.FontSize = fontSize;
                return Task.CompletedTask;
            }

            var done = new TaskCompletionSource<bool>();
            // Font size steps from its current value to the target every 5 ms over 100 ms, for
            // example 16 to 14 in about 20 steps; the finished callback completes done, whose
            // result is whether the animation was cancelled.
            title.Animate("invis", size => title.FontSize = size, title.FontSize, fontSize, 5, 100, Easing.Linear,
                (v, cancelled) => done.SetResult(cancelled));
            // The label's move runs over the same 100 ms; the task ends only when both the move
            // and the size change have finished.
            return Task.WhenAll(labelContainer.TranslateTo(x, y, 100), done.Task);
        }
    }
}
