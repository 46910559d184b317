/*
 * A date-entry form field: a label, a required marker, a bordered date picker and an alert
 * message. Each bindable property's change callback pushes its new value straight onto named XAML
 * children, so the control keeps no state beyond the bindable properties. Date is the only two-way
 * property. When the user picks a date, the picker's DateSelected handler writes it into Date, and
 * Date's callback switches the picker from placeholder text to a real date pattern. Several
 * properties write to the same child (title text, border and picker colours), so whichever is set
 * last decides what is shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElsaZa.Models.Entry;

namespace ElsaZa.Views.Templates.Entry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateFormView : ContentView
    {
        public DateFormView()
        {
            // Must run before the picker is touched, because datePicker and the other named
            // children are created by InitializeComponent.
            InitializeComponent();
            // Shows placeholder text instead of a date until Date gets a value, since a null Date
            // never reaches the picker.
            datePicker.Format = "Seleccione";
        }


        //PROPIEDADES BINDABLE
        public static BindableProperty FieldColorProperty = BindableProperty.Create(nameof(FieldColor), typeof(Color), typeof(DateFormView), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(FieldColorPropertyChanged));
        public Color FieldColor
        {
            get => (Color)GetValue(FieldColorProperty);
            set => SetValue(FieldColorProperty, value);
        }

        /// <summary>
        /// Paints the border background and the picker text in the same colour. FieldTextColor and
        /// FieldBorderColor each overwrite one of these, so, for example, setting FieldColor after
        /// FieldTextColor discards the text colour.
        /// </summary>
        private static void FieldColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (DateFormView)bindable;
            obj.border.BackgroundColor = (Color)newValue;
            obj.datePicker.TextColor = (Color)newValue;
        }



        public static BindableProperty FieldTextColorProperty = BindableProperty.Create(nameof(FieldTextColor), typeof(Color), typeof(DateFormView), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(FieldTextColorPropertyChanged));
        public Color FieldTextColor
        {
            get => (Color)GetValue(FieldTextColorProperty);
            set => SetValue(FieldTextColorProperty, value);
        }
        /// <summary>
        /// Touches only the picker text, so it can separate text from border after FieldColor has
        /// set both.
        /// </summary>
        private static void FieldTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (DateFormView)bindable;
            obj.datePicker.TextColor = (Color)newValue;
        }


        public static BindableProperty FieldBorderColorProperty = BindableProperty.Create(nameof(FieldBorderColor), typeof(Color), typeof(DateFormView), null, BindingMode.OneWay, null, propertyChanged: FieldBorderColorPropertyChanged);
        public Color FieldBorderColor
        {
            get => (Color)GetValue(FieldBorderColorProperty);
            set => SetValue(FieldBorderColorProperty, value);
        }
        /// <summary>
        /// Touches only the border background, which FieldColor also writes.
        /// </summary>
        private static void FieldBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (DateFormView)bindable;
            obj.border.BackgroundColor = (Color)newValue;
        }


        public static BindableProperty FieldProperty = BindableProperty.Create(nameof(Field), typeof(DateEntry), typeof(DateFormView), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(FieldPropertyChanged));
        public DateEntry Field
        {
            get => (DateEntry)GetValue(FieldProperty);
            set => SetValue(FieldProperty, value);
        }

        /// <summary>
        /// Copies the entry's label into the title and its Required flag into the marker's
        /// visibility. A null entry is ignored and leaves the previous title and marker as they
        /// were. The title is shared with LabelText, so the later of the two wins.
        /// </summary>
        private static void FieldPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (DateFormView)bindable;
            var fieldData = (DateEntry)newValue;
            if (fieldData == null)
                return;
            obj.title.Text = fieldData.Label;
            obj.required.IsVisible = fieldData.Required;
        }


        public static BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(DateFormView), string.Empty, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(LabelTextPropertyChanged));
        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        /// <summary>
        /// Writes the same title label that FieldPropertyChanged fills from Field.Label.
        /// </summary>
        private static void LabelTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (DateFormView)bindable;
            obj.title.Text = newValue.ToString();
        }


        public static BindableProperty LabelColorProperty = BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(DateFormView), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(LabelColorPropertyChanged));
        public Color LabelColor
        {
            get => (Color)GetValue(LabelColorProperty);
            set => SetValue(LabelColorProperty, value);
        }

        /// <summary>
        /// Colours the required marker and the title together so they always match.
        /// </summary>
        private static void LabelColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (DateFormView)bindable;
            obj.required.TextColor = (Color)newValue;
            obj.title.TextColor = (Color)newValue;
        }


        public static BindableProperty MaximumDateProperty = BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(DateFormView), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(MaximumDatePropertyChanged));
        public DateTime MaximumDate
        {
            get => (DateTime)GetValue(MaximumDateProperty);
            set => SetValue(MaximumDateProperty, value);
        }

        /// <summary>
        /// Forwarded unchanged to the picker, which enforces the upper bound itself.
        /// </summary>
        private static void MaximumDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (DateFormView)bindable;
            obj.datePicker.MaximumDate = (DateTime)newValue;
        }


        public static BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(DateFormView), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(MinimumDatePropertyChanged));
        public DateTime MinimumDate
        {
            get => (DateTime)GetValue(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        /// <summary>
        /// Forwarded unchanged to the picker as its lower bound.
        /// </summary>
        private static void MinimumDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (DateFormView)bindable;
            obj.datePicker.MinimumDate = (DateTime)newValue;
        }


        /// <summary>
        /// TwoWay so that a date picked in the control flows back to the bound source through
        /// datePicker_DateSelected.
        /// </summary>
        public static BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(DateFormView), null, BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(DatePropertyChanged));
        public DateTime? Date
        {
            get => (DateTime?)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }
		
		/// <summary>
		/// Reads obj.Date, which already holds the new value when this runs. With a value, it
		/// switches to the day-month-year pattern and moves the picker to that date. With null,
		/// only the placeholder comes back and the picker keeps its old date. For example, picking
		/// 5 Mar and then clearing Date shows the placeholder while the picker still holds 5 Mar.
		/// </summary>
		private static void DatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (DateFormView)bindable;
            if(obj.Date.HasValue)
            {
                obj.datePicker.Format = "dd-MMM-yyyy";
                obj.datePicker.Date = obj.Date.Value;
            }
            else
            {
                obj.datePicker.Format = "Seleccione";
            }
        }


        public static BindableProperty ShowMessageProperty = BindableProperty.Create("ShowRequired", typeof(bool), typeof(DateFormView), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(ShowMessageChangedProperty));
        public bool ShowMessage
        {
            get => (bool)GetValue(ShowMessageProperty);
            set => SetValue(ShowMessageProperty, value);
        }
        /// <summary>
        /// Shows or hides the required-field message.
        /// </summary>
        private static void ShowMessageChangedProperty(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (DateFormView)bindable;
            obj.requiredMessage.IsVisible = (bool)newValue;
        }



        public static BindableProperty AlertMessageColorProperty = BindableProperty.Create(nameof(AlertMessageColor), typeof(Color), typeof(DateFormView), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(AlertMessageColorPropertyChanged));
        public Color AlertMessageColor
        {
            get => (Color)GetValue(AlertMessageColorProperty);
            set => SetValue(AlertMessageColorProperty, value);
        }
        /// <summary>
        /// Uses one colour for the alert text and the tint of selectRow, keeping the warning and
        /// its icon alike.
        /// </summary>
        private static void AlertMessageColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (DateFormView)bindable;
            obj.alertLabel.TextColor = (Color)newValue;
            obj.selectRow.TintColor = (Color)newValue;
        }







        /// <summary>
        /// Pushes the user's choice into Date, which runs DatePropertyChanged and replaces the
        /// placeholder with the formatted date. Setting the picker's Date to the value it already
        /// holds does not raise DateSelected again, so this does not loop.
        /// </summary>
        void datePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            Date = e.NewDate;
        }

    }
}
