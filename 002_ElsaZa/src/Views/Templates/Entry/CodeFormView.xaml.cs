/*
 * Presents a code input spread across eight single-character entry boxes, with a title label and
 * an alert label. Each box's TextChanged handler keeps one character, pushes any overflow into the
 * next box and moves focus forward, or moves focus back when the box is emptied. Every handler
 * then rebuilds the two-way Text property from all eight boxes. The bindable color properties copy
 * their value onto the boxes or labels whenever it changes. Field supplies the title text and the
 * message, and ShowMessage toggles the alert and recolors the title.
 */
using System;
using ElsaZa.Models.Entry;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Templates.Entry {
    public partial class CodeFormView : ContentView {
        public BaseEntry _baseEntry;
        /// <summary>
        /// Text color for all eight boxes; ShowMessagePropertyChanged also reuses it as the title
        /// color whenever the alert is hidden.
        /// </summary>
        public static BindableProperty FieldColorProperty =
        BindableProperty.Create(nameof(FieldColor), typeof(Color), typeof(CodeFormView), null, propertyChanged: FieldColorPropertyChanged, defaultBindingMode: BindingMode.OneWay);

        public CodeFormView() {
            InitializeComponent();
        }

        public Color FieldColor {
            get { return (Color)GetValue(FieldColorProperty); }
            set { SetValue(FieldColorProperty, value); }
        }

        /// <summary>
        /// Runs only when the value actually changes, and writes the same color onto each of the
        /// eight boxes in turn.
        /// </summary>
        private static void FieldColorPropertyChanged(BindableObject bindable, object oldValue, object newValue) {

            CodeFormView c = (CodeFormView)bindable;

            c.entry1.TextColor = (Color)newValue;
            c.entry2.TextColor = (Color)newValue;
            c.entry3.TextColor = (Color)newValue;
            c.entry4.TextColor = (Color)newValue;
            c.entry5.TextColor = (Color)newValue;
            c.entry6.TextColor = (Color)newValue;
            c.entry7.TextColor = (Color)newValue;
            c.entry8.TextColor = (Color)newValue;
        }

        /// <summary>
        /// Sets the title color directly, but a later ShowMessage change overwrites it with
        /// AlertMessageColor or FieldColor, so whichever of these changed last decides the title's
        /// color.
        /// </summary>
        public static BindableProperty LabelColorProperty =
       BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(CodeFormView), null, propertyChanged: LabelColorPropertyChanged, defaultBindingMode: BindingMode.OneWay);

        public Color LabelColor {
            get { return (Color)GetValue(LabelColorProperty); }
            set { SetValue(LabelColorProperty, value); }
        }

        private static void LabelColorPropertyChanged(BindableObject bindable, object oldValue, object newValue) {

            CodeFormView c = (CodeFormView)bindable;

            c.title.TextColor = (Color)newValue;
        }

        /// <summary>
        /// Border color shared by all eight boxes, applied to each box when the value changes.
        /// </summary>
        public static BindableProperty FieldBorderColorProperty =
        BindableProperty.Create(nameof(FieldBorderColor), typeof(Color), typeof(CodeFormView), null, propertyChanged: FieldBorderColorPropertyChanged, defaultBindingMode: BindingMode.OneWay);

        public Color FieldBorderColor {
            get { return (Color)GetValue(FieldBorderColorProperty); }
            set { SetValue(FieldBorderColorProperty, value); }
        }

        private static void FieldBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue) {

            CodeFormView c = (CodeFormView)bindable;

            c.entry1.BorderColor = (Color)newValue;
            c.entry2.BorderColor = (Color)newValue;
            c.entry3.BorderColor = (Color)newValue;
            c.entry4.BorderColor = (Color)newValue;
            c.entry5.BorderColor = (Color)newValue;
            c.entry6.BorderColor = (Color)newValue;
            c.entry7.BorderColor = (Color)newValue;
            c.entry8.BorderColor = (Color)newValue;
        }

        /// <summary>
        /// Background color shared by all eight boxes, applied to each box when the value changes.
        /// </summary>
        public static BindableProperty FieldBackGroudColorProperty =
          BindableProperty.Create(nameof(FieldBackGroudColor), typeof(Color), typeof(CodeFormView), null, propertyChanged: FieldBackGroudColorPropertyChanged, defaultBindingMode: BindingMode.OneWay);
        public Color FieldBackGroudColor {
            get { return (Color)GetValue(FieldBackGroudColorProperty); }
            set { SetValue(FieldBackGroudColorProperty, value); }
        }

        private static void FieldBackGroudColorPropertyChanged(BindableObject bindable, object oldValue, object newValue) {

            CodeFormView c = (CodeFormView)bindable;

            c.entry1.BackgroundColor = (Color)newValue;
            c.entry2.BackgroundColor = (Color)newValue;
            c.entry3.BackgroundColor = (Color)newValue;
            c.entry4.BackgroundColor = (Color)newValue;
            c.entry5.BackgroundColor = (Color)newValue;
            c.entry6.BackgroundColor = (Color)newValue;
            c.entry7.BackgroundColor = (Color)newValue;
            c.entry8.BackgroundColor = (Color)newValue;
        }

        /// <summary>
        /// Colors the alert text, and is also the title color while ShowMessage is true. Changing
        /// it while the alert is shown recolors only the alert label; the title keeps its old color
        /// until ShowMessage changes again.
        /// </summary>
        public static BindableProperty AlertMessageColorProperty =
    BindableProperty.Create(nameof(AlertMessageColor), typeof(Color), typeof(CodeFormView), null, propertyChanged: AlertMessageColorPropertyChanged, defaultBindingMode: BindingMode.OneWay);

        public Color AlertMessageColor {
            get { return (Color)GetValue(AlertMessageColorProperty); }
            set { SetValue(AlertMessageColorProperty, value); }
        }

        private static void AlertMessageColorPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            CodeFormView c = (CodeFormView)bindable;
            c.alertLabel.TextColor = (Color)newValue;
        }

        public static BindableProperty FieldProperty =
        BindableProperty.Create(nameof(Field), typeof(BaseEntry), typeof(CodeFormView), null, propertyChanged: FieldPropertyChanged, defaultBindingMode: BindingMode.OneWay);

        public BaseEntry Field {
            get { return (BaseEntry)GetValue(FieldProperty); }
            set { SetValue(FieldProperty, value); }
        }

        /// <summary>
        /// Converting a value to its own runtime type yields the value itself. Label is then read
        /// through dynamic, so the member is looked up at run time on the object's actual type
        /// rather than on BaseEntry.
        /// </summary>
        private static void FieldPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            var view = (CodeFormView)bindable;
            dynamic o = Convert.ChangeType(newValue, newValue.GetType());
            view.title.Text = o.Label;
        }

        public static BindableProperty ShowMessageProperty =
        BindableProperty.Create(nameof(ShowMessage), typeof(bool), typeof(CodeFormView), null, propertyChanged: ShowMessagePropertyChanged, defaultBindingMode: BindingMode.OneWay);

        public bool ShowMessage {
            get { return (bool)GetValue(ShowMessageProperty); }
            set { SetValue(ShowMessageProperty, value); }
        }

        /// <summary>
        /// Shows or hides the alert, then picks the title color. For example, true shows the alert
        /// and paints the title AlertMessageColor, and false hides it and restores FieldColor.
        /// </summary>
        private static void ShowMessagePropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            var view = (CodeFormView)bindable;
            view.alertLabel.IsVisible = (bool)newValue;
            // Field.Message is copied only when ShowMessage changes; an unset Field leaves it
            // empty. Later changes to the message appear only after ShowMessage changes again.
            view.alertLabel.Text = view.Field?.Message;
            if ((bool)newValue) {
                view.title.TextColor = view.AlertMessageColor;
            } else {
                view.title.TextColor = view.FieldColor;
            }
        }

        /// <summary>
        /// Two-way, so the concatenated code written by SetText flows back to a bound source. No
        /// change handler is registered, so assigning Text from outside does not fill the boxes;
        /// only the boxes feed Text.
        /// </summary>
        public static BindableProperty TextProperty =
       BindableProperty.Create(nameof(Text), typeof(string), typeof(EntryFormView), null, BindingMode.TwoWay);
        public string Text {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// For example, typing "7" into an empty entry1 moves focus to entry2 and makes Text "7".
        /// Pasting "123" leaves "1" here and hands "23" to entry2, whose handler splits it again,
        /// so the paste spreads one character per box. There is no empty branch because no box
        /// precedes entry1.
        /// </summary>
        private void entry1TextChanged(object sender, TextChangedEventArgs e) {

            if (e.NewTextValue.Length >= 1) {

                // Assigning the trimmed text raises this handler again with a single character.
                // The remainder goes to entry2, whose own handler repeats the split.
                if (e.NewTextValue.Length >= 2) {
                    entry1.Text = e.NewTextValue.Substring(0, 1);
                    entry2.Text = e.NewTextValue.Substring(1, e.NewTextValue.Length - 1);
                }
                entry2.Focus();
            }
            SetText();
        }

        /// <summary>
        /// Does the same split-and-advance as entry1, one box later. It also steps back to entry1
        /// when this box is cleared.
        /// </summary>
        private void entry2TextChanged(object sender, TextChangedEventArgs e) {

            if (e.NewTextValue.Length >= 1) {

                if (e.NewTextValue.Length >= 2) {
                    entry2.Text = e.NewTextValue.Substring(0, 1);
                    entry3.Text = e.NewTextValue.Substring(1, e.NewTextValue.Length - 1);
                }
                entry3.Focus();
            }

            // A cleared box sends focus back one box, so repeated backspaces walk toward entry1.
            // Later characters do not shift left, so the gap closes up in Text: boxes "1", "", "3"
            // give "13".
            if (e.NewTextValue.Length == 0) {
                entry1.Focus();
            }
            SetText();

        }

        /// <summary>
        /// Splits overflow into entry4, and steps back to entry2 when this box is cleared.
        /// </summary>
        private void entry3TextChanged(object sender, TextChangedEventArgs e) {
            if (e.NewTextValue.Length >= 1) {

                if (e.NewTextValue.Length >= 2) {
                    entry3.Text = e.NewTextValue.Substring(0, 1);
                    entry4.Text = e.NewTextValue.Substring(1, e.NewTextValue.Length - 1);
                }
                entry4.Focus();
            }

            if (e.NewTextValue.Length == 0) {
                entry2.Focus();
            }
            SetText();
        }

        /// <summary>
        /// Splits overflow into entry5, and steps back to entry3 when this box is cleared.
        /// </summary>
        private void entry4TextChanged(object sender, TextChangedEventArgs e) {
            if (e.NewTextValue.Length >= 1) {

                if (e.NewTextValue.Length >= 2) {
                    entry4.Text = e.NewTextValue.Substring(0, 1);
                    entry5.Text = e.NewTextValue.Substring(1, e.NewTextValue.Length - 1);
                }
                entry5.Focus();
            }

            if (e.NewTextValue.Length == 0) {
                entry3.Focus();
            }
            SetText();
        }

        /// <summary>
        /// Splits overflow into entry6, and steps back to entry4 when this box is cleared.
        /// </summary>
        private void entry5TextChanged(object sender, TextChangedEventArgs e) {
            if (e.NewTextValue.Length >= 1) {

                if (e.NewTextValue.Length >= 2) {
                    entry5.Text = e.NewTextValue.Substring(0, 1);
                    entry6.Text = e.NewTextValue.Substring(1, e.NewTextValue.Length - 1);
                }
                entry6.Focus();
            }

            if (e.NewTextValue.Length == 0) {
                entry4.Focus();
            }
            SetText();
        }

        /// <summary>
        /// Splits overflow into entry7, and steps back to entry5 when this box is cleared.
        /// </summary>
        private void entry6TextChanged(object sender, TextChangedEventArgs e) {
            if (e.NewTextValue.Length >= 1) {

                if (e.NewTextValue.Length >= 2) {
                    entry6.Text = e.NewTextValue.Substring(0, 1);
                    entry7.Text = e.NewTextValue.Substring(1, e.NewTextValue.Length - 1);
                }
                entry7.Focus();
            }

            if (e.NewTextValue.Length == 0) {
                entry5.Focus();
            }
            SetText();
        }

        /// <summary>
        /// Splits overflow into entry8, the last box, and steps back to entry6 when this box is
        /// cleared.
        /// </summary>
        private void entry7TextChanged(object sender, TextChangedEventArgs e) {

            if (e.NewTextValue.Length >= 1) {

                if (e.NewTextValue.Length >= 2) {
                    entry7.Text = e.NewTextValue.Substring(0, 1);
                    entry8.Text = e.NewTextValue.Substring(1, e.NewTextValue.Length - 1);
                }
                entry8.Focus();
            }

            if (e.NewTextValue.Length == 0) {
                entry6.Focus();
            }
            SetText();
        }

        /// <summary>
        /// In the last box, extra characters are dropped instead of passed on, so a long paste
        /// keeps at most eight in total. Pasting "123456789" into entry1 reaches entry8 as "89",
        /// leaves "8" there, and gives Text "12345678". There is no box to focus forward.
        /// </summary>
        private void entry8TextChanged(object sender, TextChangedEventArgs e) {
            if (e.NewTextValue.Length >= 1) {

                if (e.NewTextValue.Length >= 2) {
                    entry8.Text = e.NewTextValue.Substring(0, 1);
                }
            }

            if (e.NewTextValue.Length == 0) {
                entry7.Focus();
            }
            SetText();
        }

        /// <summary>
        /// Every handler calls this, including the re-entrant calls, so one paste recomputes Text
        /// several times. The outermost call runs last and sees the final state. A null box text
        /// concatenates as empty.
        /// </summary>
        private void SetText() {
            Text = entry1.Text + entry2.Text + entry3.Text + entry4.Text + entry5.Text + entry6.Text + entry7.Text + entry8.Text;
        }

        /// <summary>
        /// Places the caret after the one character a box holds, so the next keystroke appends. The
        /// box then holds two characters, which its TextChanged handler splits forward into the
        /// next box.
        /// </summary>
        private void entry1_Focused(object sender, FocusEventArgs e) {
            entry1.CursorPosition = 1;
        }
        private void entry2_Focused(object sender, FocusEventArgs e) {
            entry2.CursorPosition = 1;
        }
        private void entry3_Focused(object sender, FocusEventArgs e) {
            entry3.CursorPosition = 1;
        }
        private void entry4_Focused(object sender, FocusEventArgs e) {
            entry4.CursorPosition = 1;
        }
        private void entry5_Focused(object sender, FocusEventArgs e) {
            entry5.CursorPosition = 1;
        }
        private void entry6_Focused(object sender, FocusEventArgs e) {
            entry6.CursorPosition = 1;
        }
        private void entry7_Focused(object sender, FocusEventArgs e) {
            entry7.CursorPosition = 1;
        }
        private void entry8_Focused(object sender, FocusEventArgs e) {
            entry8.CursorPosition = 1;
        }
    }
}
