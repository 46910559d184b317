/*
 * Shows a five-star rating in which the short value Number decides which of the five star images
 * use the active icon, and a change callback repaints them whenever Number changes. Setting
 * WithAction to true makes the stars tappable. A tap on star n sets Number to n, which flows back
 * through the same callback.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaitingView : ContentView
    {
        public RaitingView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The change callback is registered here, so every set of Number that changes its value
        /// repaints the stars. Setting the same value again does not call it.
        /// </summary>
        public static BindableProperty NumberProperty = BindableProperty.Create(nameof(Number), typeof(short), typeof(RaitingView), null, BindingMode.OneWay, null, NumberPropertyChanged);

        public short Number
        {
            get => (short)GetValue(NumberProperty);
            set => SetValue(NumberProperty, value);
        }

        /// <summary>
        /// Star n shows the active icon when Number is at least n, and the default icon otherwise.
        /// For Number 3, stars 1 to 3 are active and stars 4 and 5 are default, while 0 or a
        /// negative value leaves all five default. Every star is set on each call, so a lower value
        /// also clears stars that were lit before.
        /// </summary>
        static void NumberPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var uc = (RaitingView)bindable;

            if (uc.Number >= 1)
            {
                uc.start1.Source = "ico_starLarge_active";
            } else
            {
                uc.start1.Source = "ico_starLarge_default";
            }
            if (uc.Number >= 2)
            {
                uc.start2.Source = "ico_starLarge_active";
            }
            else
            {
                uc.start2.Source = "ico_starLarge_default";
            }
            if (uc.Number >= 3)
            {
                uc.start3.Source = "ico_starLarge_active";
            }
            else
            {
                uc.start3.Source = "ico_starLarge_default";
            }
            if (uc.Number >= 4)
            {
                uc.start4.Source = "ico_starLarge_active";
            }
            else
            {
                uc.start4.Source = "ico_starLarge_default";
            }
            if (uc.Number >= 5)
            {
                uc.start5.Source = "ico_starLarge_active";
            }
            else
            {
                uc.start5.Source = "ico_starLarge_default";
            }
        }

        void TapGestureRecognizer_Tapped(Object sender, EventArgs e)
        {
            // Parameter carries the recognizer's CommandParameter string, "1" to "5", which is
            // parsed back into the rating.
            Number = short.Parse(((TappedEventArgs)e).Parameter.ToString());
        }

        /// <summary>
        /// Only true does anything and false is ignored, and each true assignment runs AddAction
        /// again.
        /// </summary>
        public bool WithAction { set { if (value) AddAction(); } }
        private void AddAction()
        {
            var recognizer = new TapGestureRecognizer();
            recognizer.Tapped += TapGestureRecognizer_Tapped;
            recognizer.CommandParameter = "1";
            start1.GestureRecognizers.Add(recognizer);

            var recognizer2 = new TapGestureRecognizer();
            recognizer2.Tapped += TapGestureRecognizer_Tapped;
            recognizer2.CommandParameter = "2";
            start2.GestureRecognizers.Add(recognizer2);

            var recognizer3 = new TapGestureRecognizer();
            recognizer3.Tapped += TapGestureRecognizer_Tapped;
            recognizer3.CommandParameter = "3";
            start3.GestureRecognizers.Add(recognizer3);

            var recognizer4 = new TapGestureRecognizer();
            recognizer4.Tapped += TapGestureRecognizer_Tapped;
            recognizer4.CommandParameter = "4";
            start4.GestureRecognizers.Add(recognizer4);

            var recognizer5 = new TapGestureRecognizer();
            recognizer5.Tapped += TapGestureRecognizer_Tapped;
            recognizer5.CommandParameter = "5";
            start5.GestureRecognizers.Add(recognizer5);
        }
    }
}
