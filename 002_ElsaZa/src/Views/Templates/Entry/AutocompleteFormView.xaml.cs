/*
 * A Xamarin.Forms view that pairs a text entry with a floating title label and a drop-down of up
 * to five matching suggestions. Items assigned to the view are turned, through
 * IPickerObjectSelected, into id and description pairs held in CompleteData. Each text change
 * filters those pairs into Data, which the suggestion list is bound to. Text flows both ways:
 * typing in the entry is pushed into Text, and setting Text writes back to the entry and snaps the
 * title up. Focus changes animate the title between placeholder and title position only while Text
 * is empty, and the layout height switches between 35 and 210 as the panel closes or opens.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using System.Collections;
using System.Collections.Generic;
using ElsaZa.Models.Entry;
using ElsaZa.Extensions;
using System.Collections.ObjectModel;
using ElsaZa.Common;

namespace ElsaZa.Views.Templates.Entry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutocompleteFormView : ContentView
    {
        /// <summary>
        /// PlaceholderFontSize also acts as a state marker: TextChangedProperty compares
        /// title.FontSize to it to decide whether the title is still sitting in the placeholder
        /// position.
        /// </summary>
        private const int PlaceholderFontSize = 16;
        private const int TitleFontSize = 14;
        /// <summary>
        /// Offsets that lift the title above the entry; TransitionToTitle translates labelContainer
        /// to (-5, -31).
        /// </summary>
        private const int TopMargin = -31;
        private const int LeftMargin = -5;

        public AutocompleteEntry _baseEntry;

        /// <summary>
        /// Every converted item lives here; it is the source filtered on each keystroke and is not
        /// bound to any control.
        /// </summary>
        private ObservableCollection<AutocompleteData> CompleteData { get; set; } = new ObservableCollection<AutocompleteData>();

        /// <summary>
        /// The visible subset, at most five entries; the constructor makes it contentList's binding
        /// context, so clearing or refilling it redraws the list.
        /// </summary>
        private ObservableCollection<AutocompleteData> Data { get; set; } = new ObservableCollection<AutocompleteData>();

        public event EventHandler<EventArgs> Focused;
        public event EventHandler<EventArgs> Unfocused;
        public event EventHandler<EventArgs> TextChanged;

        /// <summary>
        /// Raised with a null sender; the bool tells listeners whether a search result is being
        /// shown.
        /// </summary>
        public event EventHandler<bool> Searching;

        public static BindableProperty IsFocusProperty = BindableProperty.Create(nameof(IsFocus), typeof(bool), typeof(AutocompleteFormView), false, BindingMode.OneWay);

        public static BindableProperty FieldColorProperty = BindableProperty.Create(nameof(FieldColor), typeof(Color), typeof(AutocompleteFormView), null, BindingMode.OneWay, propertyChanged: FieldColorPropertyChanged);

        public static BindableProperty FieldTextColorProperty = BindableProperty.Create(nameof(FieldTextColor), typeof(Color), typeof(AutocompleteFormView), null, BindingMode.OneWay, propertyChanged: FieldTextColorPropertyChanged);

        public static BindableProperty LabelColorProperty = BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(AutocompleteFormView), null, BindingMode.OneWay, propertyChanged: LabelColorPropertyChanged);

        public static BindableProperty FieldBackGroudColorProperty = BindableProperty.Create(nameof(FieldBackGroudColor), typeof(Color), typeof(AutocompleteFormView), null, BindingMode.OneWay, propertyChanged: FieldBackGroudColorPropertyChanged);

        public static BindableProperty AlertMessageColorProperty = BindableProperty.Create(nameof(AlertMessageColor), typeof(Color), typeof(AutocompleteFormView), null, BindingMode.OneWay, propertyChanged: AlertMessageColorPropertyChanged);

        public static BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(AutocompleteFormView), null, BindingMode.OneWay, propertyChanged: LabelPropertyChanged);

        public static BindableProperty FieldProperty = BindableProperty.Create(nameof(Field), typeof(AutocompleteEntry), typeof(AutocompleteFormView), null, BindingMode.OneWay, propertyChanged: FieldPropertyChanged);

        /// <summary>
        /// TwoWay so that text typed into the entry, copied into Text by EntryPropertyChanged,
        /// reaches the bound source.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(AutocompleteFormView), null, BindingMode.TwoWay, propertyChanged: TextChangedProperty);

        /// <summary>
        /// The new value must be a non-null list whose items implement IPickerObjectSelected;
        /// otherwise ItemsPropertyChanged fails on the foreach or the cast.
        /// </summary>
        public static BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(IList), typeof(AutocompleteFormView), null, BindingMode.TwoWay, propertyChanged: ItemsPropertyChanged);

        public AutocompleteFormView()
        {
            InitializeComponent();
            // Without this subscription, typing would change only the inner entry and never Text
            // or its binding.
            entry.PropertyChanged += EntryPropertyChanged;
            contentList.BindingContext = Data;
        }

        public bool IsFocus
        {
            get { return (bool)GetValue(IsFocusProperty); }
            set { SetValue(IsFocusProperty, value); }
        }

        public Color FieldColor
        {
            get { return (Color)GetValue(FieldColorProperty); }
            set { SetValue(FieldColorProperty, value); }
        }

        static void FieldColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AutocompleteFormView)bindable;
            // Sets both text and border colour; if FieldTextColor is set afterwards it overrides
            // only the text colour, so the last setter wins.
            control.entry.TextColor = (Color)newValue;
            control.entry.BorderColor = (Color)newValue;
        }

        public Color FieldTextColor
        {
            get { return (Color)GetValue(FieldTextColorProperty); }
            set { SetValue(FieldTextColorProperty, value); }
        }

        static void FieldTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AutocompleteFormView)bindable;
            control.entry.TextColor = (Color)newValue;
        }
        
        public Color LabelColor
        {
            get { return (Color)GetValue(LabelColorProperty); }
            set { SetValue(LabelColorProperty, value); }
        }

        static void LabelColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AutocompleteFormView)bindable;
            control.title.TextColor = (Color)newValue;
        }
        
        public Color FieldBackGroudColor
        {
            get { return (Color)GetValue(FieldBackGroudColorProperty); }
            set { SetValue(FieldBackGroudColorProperty, value); }
        }

        static void FieldBackGroudColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AutocompleteFormView)bindable;
            control.entry.BackgroundColor = (Color)newValue;
        }
        
        public Color AlertMessageColor
        {
            get { return (Color)GetValue(AlertMessageColorProperty); }
            set { SetValue(AlertMessageColorProperty, value); }
        }

        static void AlertMessageColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AutocompleteFormView)bindable;
            control.alertLabel.TextColor = (Color)newValue;
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        static void LabelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AutocompleteFormView)bindable;
            control.title.Text = (string)newValue;
        }

        public AutocompleteEntry Field
        {
            get { return (AutocompleteEntry)GetValue(FieldProperty); }
            set { SetValue(FieldProperty, value); }
        }

        static void FieldPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AutocompleteFormView)bindable;
            var newField = newValue as AutocompleteEntry;
            // Field only supplies the title text, which it shares with Label; whichever is set
            // last wins, and a null Field clears the title.
            control.title.Text = newField?.Label;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        static void TextChangedProperty(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AutocompleteFormView)bindable;
            // Writing entry.Text raises the entry's PropertyChanged, which copies the same string
            // back into Text; because the value is unchanged, no further change callback runs and
            // the round trip stops.
            control.entry.Text = (string)newValue;

            // Text set from code, such as from a binding, moves the title straight to title
            // position with no animation so it does not overlap the text; the exact match with 16
            // fails while a size animation is mid-way.
            if (control.title.FontSize == PlaceholderFontSize)
            {
                control.labelContainer.TranslationX = LeftMargin;
                control.labelContainer.TranslationY = TopMargin;
                control.title.FontSize = TitleFontSize;
            }
        }

        public IList Items
        {
            get { return (IList)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        static void ItemsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AutocompleteFormView)bindable;
            // Data is cleared too, so suggestions from the old list disappear; new ones appear
            // only on the next text change.
            control.Data.Clear();
            control.CompleteData.Clear();

            var list = (IList)newValue;

            foreach (var item in list)
            {
                // Only the id and description are kept; the original item object is not retained.
                var autoData = new AutocompleteFormView.AutocompleteData
                {
                    Id = ((IPickerObjectSelected)item).GetSelectedId(),
                    Description = ((IPickerObjectSelected)item).GetDescription()
                };

                control.CompleteData.Add(autoData);
            }
        }

        private void EntryPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Xamarin.Forms.Entry.TextProperty.PropertyName)
            {
                this.Text = ((Xamarin.Forms.Entry)sender).Text;
            }
        }

        void entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Passes the change on as the view's own event, without the old and new text values.
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        async void Handle_Focused(object sender, FocusEventArgs e)
        {
            // When text is present the title is already up, having been placed there by
            // TextChangedProperty, so it is animated only when the field is empty.
            if (string.IsNullOrEmpty(this.Text))
            {
                await TransitionToTitle(true);
            }

            // The event fires only after the title animation has finished, because of the await
            // above.
            Focused?.Invoke(this, EventArgs.Empty);
            this.IsFocus = true;
        }

        async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                await TransitionToPlaceholder(true);
            }

            Unfocused?.Invoke(this, EventArgs.Empty);
            this.IsFocus = false;

            // Losing focus always closes the suggestion panel and returns to the collapsed height,
            // even when text remains.
            this.contentSearch.IsVisible = false;
            this.relativeLayout.HeightRequest = 35;
        }

        async Task TransitionToPlaceholder(bool animated)
        {
            if (animated)
            {
                // Moving the label and resizing the font run at the same time, each for 100 ms,
                // and the method completes when both have ended.
                var label = this.labelContainer.TranslateTo(0, 0, 100);
                var size = SizeTo(PlaceholderFontSize);
                await Task.WhenAll(label, size);
            }
            else
            {
                this.labelContainer.TranslationX = 0;
                this.labelContainer.TranslationY = 0;
                this.title.FontSize = PlaceholderFontSize;
            }
        }

        async Task TransitionToTitle(bool animated)
        {
            if (animated)
            {
                var label = this.labelContainer.TranslateTo(LeftMargin, TopMargin, 100);
                var size = SizeTo(TitleFontSize);
                await Task.WhenAll(label, size);
            }
            else
            {
                // The non-animated path places the label at (0, -30), not at the (-5, -31) used by
                // the animated path.
                this.labelContainer.TranslationX = 0;
                this.labelContainer.TranslationY = TopMargin + 1;
                this.title.FontSize = TitleFontSize;
            }
        }

        /// <summary>
        /// Animates the font size of both title and required from the title's current size to
        /// fontSize over 100 ms, ticking every 5 ms; the returned task completes with the
        /// animation's cancelled flag.
        /// </summary>
        Task SizeTo(int fontSize)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();

            // Invoke a custom animation for animating the FontSize
            Action<double> callback = input => {
                this.title.FontSize = input;
                this.required.FontSize = input;
            };

            // Start the animation
            this.title.Animate(
                "invis",
                callback,
                this.title.FontSize,
                fontSize,
                rate: 5,
                length: 100,
                easing: Easing.Linear,
                finished: (v, c) => taskCompletionSource.SetResult(c));

            // The task completes only through the finished callback, so awaiting callers resume
            // when the animation ends or is cut short.
            return taskCompletionSource.Task;
        }

        void entry_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            // Empty or whitespace-only input clears the suggestions, hides the panel and collapses
            // the layout.
            if (string.IsNullOrWhiteSpace(e.NewTextValue))
            {
                Data.Clear();
                contentSearch.IsVisible = false;
                Searching?.Invoke(null, false);
                relativeLayout.HeightRequest = 35;
                return;
            }

            // Both the description and the typed text go through Utilities.RemoveDiacritics before
            // string.Contains, which is ordinal and case-sensitive; the query is lazy and is
            // evaluated again on each Count and ToList below.
            var result = CompleteData.Where(i => Utilities.RemoveDiacritics(i.Description).Contains(Utilities.RemoveDiacritics(e.NewTextValue)));

            if (result == null || result.Count() == 0)
            {
                contentSearch.IsVisible = false;
                Searching?.Invoke(null, false);
                relativeLayout.HeightRequest = 35;
                return;
            }
            else
            {
                Data.Clear();

                // Keeps at most the first five matches in CompleteData order: 8 matches give the
                // first 5, and 3 matches give all 3.
                var listSearch = result.ToList().Count >= 5 ? result.ToList().GetRange(0, 5) : result.ToList();

                Data.AddRange(listSearch);

                this.contentSearch.IsVisible = true;
                Searching?.Invoke(null, true);
                // 210 leaves room for the suggestion list below the 35-high entry.
                this.relativeLayout.HeightRequest = 210;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // The tap parameter must be an AutocompleteData. Writing entry.Text also updates Text
            // through EntryPropertyChanged, and the panel is then hidden and the layout collapsed.
            this.entry.Text = ((AutocompleteData)((Xamarin.Forms.TappedEventArgs)e).Parameter).Description;
            this.contentSearch.IsVisible = false;
            Searching?.Invoke(null, true);
            this.relativeLayout.HeightRequest = 35;
        }

        /// <summary>
        /// Id is filled from GetSelectedId, but only Description is used here, for matching and for
        /// filling the entry.
        /// </summary>
        private class AutocompleteData
        {
             public long Id { get; set; }
             public string Description { get; set; }
        }
    }
}
