using ElsaZa.Controls;
using ElsaZa.Models.Entry;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ElsaZa.Views.Templates.Entry
{
    /// <summary>
    /// Define el contrato que debe de cumplir el XAML que a su vez debe de representar el 
    /// un control EditorFormView, el cual es un <see cref="ContentView"/>, el cual esta definido 
    /// un <see cref="StandardEditor"/> junto con algunos <see cref="Label"/>
    /// </summary>
    /// <seealso cref="ContentView" />
    public partial class EditorFormView : ContentView
    {
        /// <summary>
        /// The placeholder font size
        /// </summary>
        private const int PlaceholderFontSize = 16;
        /// <summary>
        /// The title font size
        /// </summary>
        private const int TitleFontSize = 14;
        /// <summary>
        /// The top margin
        /// </summary>
        private const int TopMargin = -31;
        /// <summary>
        /// The left margin
        /// </summary>
        private const int LeftMargin = -5;

        public static BindableProperty IsFocusProperty = BindableProperty.Create(nameof(IsFocus), typeof(bool), typeof(EntryFormView), default(bool), BindingMode.OneWay);

        public static BindableProperty FieldTextColorProperty = BindableProperty.Create(nameof(FieldTextColor), typeof(Color), typeof(EditorFormView), null, BindingMode.OneWay, null, FieldTextColorPropertyChanged);

        public static BindableProperty FieldBorderColorProperty = BindableProperty.Create(nameof(FieldBorderColor), typeof(Color), typeof(EditorFormView), null, BindingMode.OneWay, null, FieldBorderColorPropertyChanged);

        public static BindableProperty LabelColorProperty = BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(EditorFormView), null, BindingMode.OneWay, null, LabelColorPropertyChanged);

        public static BindableProperty FieldBackGroudColorProperty = BindableProperty.Create(nameof(FieldBackGroudColor), typeof(Color), typeof(EditorFormView), null, BindingMode.OneWay, null, FieldBackGroudColorPropertyChanged);

        public static BindableProperty AlertMessageColorProperty = BindableProperty.Create(nameof(AlertMessageColor), typeof(Color), typeof(EditorFormView), null, BindingMode.OneWay, null, AlertMessageColorPropertyChanged);

        public static BindableProperty FieldProperty = BindableProperty.Create(nameof(Field), typeof(BaseEntry), typeof(EditorFormView), default(BaseEntry), BindingMode.OneWay, null, FieldPropertyChanged);

        public static BindableProperty ShowMessageProperty = BindableProperty.Create(nameof(ShowMessage), typeof(bool), typeof(EditorFormView), null, BindingMode.OneWay, null, ShowMessagePropertyChanged);

        /// <summary>
        /// Two-way binding lets text typed into the editor flow back to the bound source through
        /// EntryPropertyChanged.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(EditorFormView), default(string), BindingMode.TwoWay, null, TextChangedProperty);

        /// <summary>
        /// Occurs when [focused].
        /// </summary>
        public event EventHandler<EventArgs> Focused;

        /// <summary>
        /// Occurs when [unfocused].
        /// </summary>
        public event EventHandler<EventArgs> Unfocused;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorFormView"/> class.
        /// </summary>
        public EditorFormView()
        {
            this.InitializeComponent();
            // Any editor property change copies its text into Text, and Text's callback writes it
            // back to the editor. The loop stops because setting an equal value raises no further
            // change.
            editor.PropertyChanged += EntryPropertyChanged;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is focus.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is focus; otherwise, <c>false</c>.
        /// </value>
        public bool IsFocus
        {
            get { return (bool)GetValue(IsFocusProperty); }
            set { SetValue(IsFocusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of the field text.
        /// </summary>
        /// <value>
        /// The color of the field text.
        /// </value>
        public Color FieldTextColor
        {
            get { return (Color)GetValue(FieldTextColorProperty); }
            set { SetValue(FieldTextColorProperty, value); }
        }

        /// <summary>
        /// Fields the text color property changed.
        /// </summary>
        /// <param name="bindable">The bindable.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void FieldTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entryFormView = (EditorFormView)bindable;
            // Colours are pushed into the child controls only when they change. Until a page sets
            // one, the XAML values stay in effect.
            entryFormView.editor.TextColor = (Color)newValue;
        }

        /// <summary>
        /// Gets or sets the color of the field border.
        /// </summary>
        /// <value>
        /// The color of the field border.
        /// </value>
        public Color FieldBorderColor
        {
            get { return (Color)GetValue(FieldBorderColorProperty); }
            set { SetValue(FieldBorderColorProperty, value); }
        }

        /// <summary>
        /// Fields the border color property changed.
        /// </summary>
        /// <param name="bindable">The bindable.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void FieldBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entryFormView = (EditorFormView)bindable;
            entryFormView.editor.BorderColor = (Color)newValue;
        }

        /// <summary>
        /// Gets or sets the color of the label.
        /// </summary>
        /// <value>
        /// The color of the label.
        /// </value>
        public Color LabelColor
        {
            get { return (Color)GetValue(LabelColorProperty); }
            set { SetValue(LabelColorProperty, value); }
        }

        /// <summary>
        /// Labels the color property changed.
        /// </summary>
        /// <param name="bindable">The bindable.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void LabelColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entryFormView = (EditorFormView)bindable;
            entryFormView.title.TextColor = (Color)newValue;
        }

        /// <summary>
        /// Gets or sets the color of the field back groud.
        /// </summary>
        /// <value>
        /// The color of the field back groud.
        /// </value>
        public Color FieldBackGroudColor
        {
            get { return (Color)GetValue(FieldBackGroudColorProperty); }
            set { SetValue(FieldBackGroudColorProperty, value); }
        }

        /// <summary>
        /// Fields the back groud color property changed.
        /// </summary>
        /// <param name="bindable">The bindable.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void FieldBackGroudColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entryFormView = (EditorFormView)bindable;
            entryFormView.editor.BackgroundColor = (Color)newValue;
        }

        /// <summary>
        /// Gets or sets the color of the alert message.
        /// </summary>
        /// <value>
        /// The color of the alert message.
        /// </value>
        public Color AlertMessageColor
        {
            get { return (Color)GetValue(AlertMessageColorProperty); }
            set { SetValue(AlertMessageColorProperty, value); }
        }

        /// <summary>
        /// Alerts the message color property changed.
        /// </summary>
        /// <param name="bindable">The bindable.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void AlertMessageColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var formView = (EditorFormView)bindable;
            formView.alertLabel.TextColor = (Color)newValue;
            // The icon tint and the message text take the same colour, so the alert reads as one
            // unit.
            formView.selectRow.TintColor = (Color)newValue;
        }

        /// <summary>
        /// Gets or sets the field.
        /// </summary>
        /// <value>
        /// The field.
        /// </value>
        public BaseEntry Field
        {
            get { return (BaseEntry)GetValue(FieldProperty); }
            set { SetValue(FieldProperty, value); }
        }

        /// <summary>
        /// Fields the property changed.
        /// </summary>
        /// <param name="bindable">The bindable.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void FieldPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entryFormView = (EditorFormView)bindable;
            var entry = (BaseEntry)newValue;
            // A null Field clears the label. Only the label is copied, and the required asterisk keeps
            // its XAML visibility.
            entryFormView.title.Text = entry?.Label;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show message].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show message]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowMessage
        {
            get { return (bool)GetValue(ShowMessageProperty); }
            set { SetValue(ShowMessageProperty, value); }
        }

        /// <summary>
        /// Shows the message property changed.
        /// </summary>
        /// <param name="bindable">The bindable.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void ShowMessagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var formView = (EditorFormView)bindable;
            formView.requiredMessage.IsVisible = (bool)newValue;
            // The message is read from Field only when ShowMessage changes. An unset Field leaves
            // the message empty, and a later change to Field.Message is not shown until ShowMessage changes
            // again.
            formView.alertLabel.Text = formView.Field?.Message;
        }
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Texts the changed property.
        /// </summary>
        /// <param name="bindable">The bindable.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void TextChangedProperty(BindableObject bindable, object oldValue, object newValue)
        {
            var formView = (EditorFormView)bindable;
            formView.editor.Text = (string)newValue;
        }

        /// <summary>
        /// Entries the property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void EntryPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This runs for every editor property, such as focus or colour, not only Text, so Text
            // is reassigned often with the same value.
            Text = ((Editor)sender).Text;
        }

        /// <summary>
        /// Handles the Focused event of the Entry control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FocusEventArgs"/> instance containing the event data.</param>
        private async void Handle_Focused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(Text))
            {
                // The caption floats only when the box is empty. If text is present it already
                // sits above, so it is left in place.
                await TransitionToTitle(animated: true);
            }
            // The event and IsFocus are raised after the animation ends, so for an empty box
            // subscribers hear of focus about 100 ms late.
            Focused?.Invoke(this, EventArgs.Empty);
            IsFocus = true;
        }

        /// <summary>
        /// Handles the Unfocused event of the Entry control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FocusEventArgs"/> instance containing the event data.</param>
        private async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(Text))
            {
                // When the box holds text, the caption stays above the box after focus leaves.
                await TransitionToPlaceholder(animated: true);
            }
            // The same ordering as the focus handler applies: the event and IsFocus follow the
            // animation.
            Unfocused?.Invoke(this, EventArgs.Empty);
            IsFocus = false;
        }

        /// <summary>
        /// Transitions to title.
        /// </summary>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        private async Task TransitionToTitle(bool animated)
        {
            if (animated)
            {
                // The caption shares row 1 with the editor and acts as its placeholder. This moves
                // it 5 left and 31 up, out of the box toward the 21-high row above.
                Task translateTask = this.labelContainer.TranslateTo(LeftMargin, TopMargin, 100);
                // The font shrink and the move run together, each lasting 100 ms, and the method
                // waits for both.
                Task fontTask = this.SizeTo(TitleFontSize);
                await Task.WhenAll(new Task[] { translateTask, fontTask });
            }
            else
            {
                // Without animation the caption ends at X 0, Y -30, and only the title's font is
                // changed.
                this.labelContainer.TranslationX = 0;
                this.labelContainer.TranslationY = TopMargin+1;
                this.title.FontSize = TitleFontSize;
            }
        }

        /// <summary>
        /// Transitions to placeholder.
        /// </summary>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        private async Task TransitionToPlaceholder(bool animated)
        {
            if (animated)
            {
                // Translation (0, 0) puts the caption back over the editor, where it reads as a
                // placeholder.
                Task translateTask = this.labelContainer.TranslateTo(0, 0, 100);
                Task fontTask = this.SizeTo(PlaceholderFontSize);
                await Task.WhenAll(new Task[] { translateTask, fontTask });
            }
            else
            {
                this.labelContainer.TranslationX = 0;
                this.labelContainer.TranslationY = 0;
                this.title.FontSize = PlaceholderFontSize;
            }
        }

        /// <summary>
        /// Sizes to.
        /// </summary>
        /// <param name="fontSize">Size of the font.</param>
        /// <returns></returns>
        private Task SizeTo(int fontSize)
        {
            // Animate reports completion through a callback, so this source turns it into an
            // awaitable task.
            var taskCompletionSource = new TaskCompletionSource<bool>();
            Action<double> callback = input =>
            {
                this.title.FontSize = input;
                // The asterisk is sized with the caption so both stay the same height.
                this.required.FontSize = input;
            };
            // The animation starts from the current size, so a transition that begins midway
            // through another carries on from there.
            double startFontSize = this.title.FontSize;
            double endFontSize = (double)fontSize;
            // A 5 ms step over 100 ms gives about 20 updates. From 16 to 14 each step changes the
            // size by about 0.1.
            const uint rate = (uint)5;
            const uint length = (uint)100;
            Easing easing = Easing.Linear;
            // The task's result is the animation's cancelled flag. Callers only await it and never
            // read it.
            Action<double, bool> finished = (v, c) => taskCompletionSource.SetResult(c);
            // The handle "invis" names this animation on the title label. Another animation on the
            // title started under the same name would share it.
            this.title.Animate(
                "invis",
                callback,
                startFontSize,
                endFontSize,
                rate,
                length,
                easing,
                finished);
            return taskCompletionSource.Task;
        }
    }
}
