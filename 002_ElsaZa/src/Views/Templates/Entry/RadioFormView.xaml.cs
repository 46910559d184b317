/*
 * Shows a RadioEntry as a set of radio buttons and writes the user's choice back into it, and also
 * forwards an alert colour and a required-message flag to elements declared in the XAML. Setting
 * Field rebuilds every button from the entry's Options. Each button keeps its option value in
 * StyleId, which its CheckedChanged handler passes to the entry's ChangeValue. AlertMessageColor
 * and ShowMessage only copy their new values onto alertLabel and requiredMessage.
 */
using ElsaZa.Models.Entry;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Templates.Entry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioFormView : ContentView
    {
        public static BindableProperty AlertMessageColorProperty =
            BindableProperty.Create(
                "AlertMessageColor",
                returnType: typeof(Color),
                declaringType: typeof(RadioFormView),
                defaultValue: null,
                propertyChanged: AlertMessageColorPropertyChanged,
                defaultBindingMode: BindingMode.OneWay);


        public Color AlertMessageColor
        {
            get { return (Color)GetValue(AlertMessageColorProperty); }
            set { SetValue(AlertMessageColorProperty, value); }
        }

        private static void AlertMessageColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RadioFormView radioFormView = (RadioFormView)bindable;
            // The new value is cast straight to Color and applied to the label as it is.
            radioFormView.alertLabel.TextColor = (Color)newValue;
        }

        public static BindableProperty FieldProperty =
            BindableProperty.Create(
                "Field",
                returnType: typeof(RadioEntry),
                declaringType: typeof(RadioFormView),
                defaultValue: default(RadioEntry),
                propertyChanged: FieldPropertyChanged,
                defaultBindingMode: BindingMode.OneWay);


        public RadioEntry Field
        {
            get { return (RadioEntry)GetValue(FieldProperty); }
            set { SetValue(FieldProperty, value); }
        }

        /// <summary>
        /// Rebuilds the buttons from scratch on every change of Field, so buttons made for an
        /// earlier entry are discarded along with their handlers.
        /// </summary>
        private static void FieldPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RadioFormView radioFormView = (RadioFormView)bindable;

            RadioEntry radioEntry = (RadioEntry)newValue;

            // Clearing comes before the null check, so setting Field to null leaves the container
            // empty.
            radioFormView.radioContainer.Children.Clear();
            if (radioEntry == null)
                return;

            // If the resource is missing, paragraphStyle stays null and the labels get no style.
            Application.Current.Resources.TryGetValue("Paragraph2", out object paragraphStyle);

            foreach (RadioEntry.RadioOption option in radioEntry.Options)
            {
                RadioButton _radioButton = new RadioButton();
                // Unlike the lookup above, this indexer throws if the resource key is missing.
                _radioButton.ControlTemplate = (ControlTemplate)Application.Current.Resources["CustomRadioTemplate"];
                // The starting state is set before the handler is attached, so pre-checking the
                // current value does not call ChangeValue.
                _radioButton.IsChecked = option.IsChecked(radioEntry.Value);
                // StyleId carries the option value so the shared handler can read it from the
                // sender.
                _radioButton.StyleId = option.Value;

                _radioButton.CheckedChanged += (s, e) =>
                {
                    // CheckedChanged also fires on the button being unchecked, so only the newly
                    // checked button reports, giving one ChangeValue per selection.
                    if (e.Value)
                        radioEntry.ChangeValue(((RadioButton)s).StyleId);
                };

                _radioButton.Content = new Label
                {
                    Text = option.Label,
                    Style = (Style)paragraphStyle,
                    HorizontalTextAlignment = TextAlignment.Start,
                };

                radioFormView.radioContainer.Children.Add(_radioButton);
            }
        }

        public static BindableProperty ShowMessageProperty =
            BindableProperty.Create(
                "ShowMessage",
                returnType: typeof(bool),
                declaringType: typeof(RadioFormView),
                defaultValue: null,
                propertyChanged: ShowMessagePropertyChanged,
                defaultBindingMode: BindingMode.OneWay);


        public bool ShowMessage
        {
            get { return (bool)GetValue(ShowMessageProperty); }
            set { SetValue(ShowMessageProperty, value); }
        }

        private static void ShowMessagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RadioFormView radioFormView = (RadioFormView)bindable;
            // The new value is cast to bool, so the message is visible exactly when ShowMessage is
            // true.
            radioFormView.requiredMessage.IsVisible = (bool)newValue;
        }

        public RadioFormView()
        {
            InitializeComponent();
        }
    }
}
