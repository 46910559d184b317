/*
 * Wraps an InputKit CheckBox named check in a form row, with a required-message element and an
 * alert label and row. Each bindable property's change callback pushes the new value into those
 * named child controls. check_CheckChanged copies the box's state back into IsChecked, so a
 * two-way binding carries the user's changes out to the source.
 */
using System;
using Plugin.InputKit.Shared.Controls;
using Xamarin.Forms;


namespace ElsaZa.Views.Templates.Entry
{

    public partial class CheckFormView : ContentView
    {

        public CheckFormView()
        {
            // Creates the named children (check, requiredMessage, alertLabel, selectRow) that
            // every property callback below dereferences.
            InitializeComponent();
        }


        public static BindableProperty FieldColorProperty =
    BindableProperty.Create("FieldColor", typeof(Color), typeof(CheckFormView), null,
    propertyChanged: (bindable, oldValue, newValue) =>
    {
        var view = (CheckFormView)bindable;
        // One color drives the box's text, fill and border together.
        view.check.TextColor = (Color)newValue;
        view.check.Color = (Color)newValue;
        view.check.BorderColor = (Color)newValue;
    });
        public Color FieldColor
        {
            get { return (Color)GetValue(FieldColorProperty); }
            set { SetValue(FieldColorProperty, value); }
        }

        public static BindableProperty FieldProperty =
        BindableProperty.Create("Field", typeof(Models.Entry.BooleanEntry), typeof(EntryFormView), null,
        propertyChanged: (bindable, oldValue, newValue) =>
        {
            // The cast is safe because this callback only runs on CheckFormView instances holding
            // this property.
            var view = (CheckFormView)bindable;
            var entry = (Models.Entry.BooleanEntry)newValue;
            // A null Field clears the text. Only the label text is taken from the entry.
            view.check.Text = entry?.Label;
        });
        public Models.Entry.BooleanEntry Field
        {
            get { return (Models.Entry.BooleanEntry)GetValue(FieldProperty); }
            set { SetValue(FieldProperty, value); }
        }



        /// <summary>
        /// TwoWay by default, so the value written in check_CheckChanged reaches whatever source is
        /// bound to IsChecked.
        /// </summary>
        public static BindableProperty IsCheckedProperty =
    BindableProperty.Create("IsChecked", typeof(Boolean), typeof(EntryFormView), null,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: (bindable, oldValue, newValue) =>
        {
            var view = (CheckFormView)bindable;
            view.check.IsChecked = (Boolean)newValue;
        });
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        void check_CheckChanged(object sender, EventArgs e)
        {
            // Assigning IsChecked also runs its callback, which writes the same value back into
            // check.
            IsChecked = (sender as Plugin.InputKit.Shared.Controls.CheckBox).IsChecked;
        }


        public static BindableProperty ShowMessageProperty =
BindableProperty.Create("ShowMessage", typeof(Boolean), typeof(CheckFormView), null,
    propertyChanged: (bindable, oldValue, newValue) =>
    {
        var view = (CheckFormView)bindable;
        // Toggles only the visibility of requiredMessage; its content is set elsewhere.
        view.requiredMessage.IsVisible = (Boolean)newValue;
    });
        public Boolean ShowMessage
        {
            get { return (Boolean)GetValue(ShowMessageProperty); }
            set { SetValue(ShowMessageProperty, value); }
        }

        public static BindableProperty AlertMessageColorProperty =
BindableProperty.Create("AlertMessageColor", typeof(Color), typeof(CheckFormView), null,
    propertyChanged: (bindable, oldValue, newValue) =>
    {
        var view = (CheckFormView)bindable;
        // One color serves both the alert label's text and selectRow's tint.
        view.alertLabel.TextColor = (Color)newValue;
        view.selectRow.TintColor = (Color)newValue;
    });
        public Color AlertMessageColor
        {
            get { return (Color)GetValue(AlertMessageColorProperty); }
            set { SetValue(AlertMessageColorProperty, value); }
        }
    }
}
