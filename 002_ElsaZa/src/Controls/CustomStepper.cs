/*
 * Draws a horizontal row of a "−" button, a label and a "+" button, and keeps the label in step
 * with Counter. Counter binds TwoWay, so a bound quantity follows the button presses. Every
 * change, whether from a button or a binding, reaches the label through the property's change
 * callback. The buttons only move Counter; removing the element at the minimum is left to whoever
 * handles RemoveElement.
 */
using System;
using Xamarin.Forms;

namespace ElsaZa.Controls
{
    /// <summary>
    /// A quantity picker: "−", the count and "+". Counter stays between MinValue and MaxValue;
    /// "−" at the minimum asks for the element to be removed (RemoveElement).
    /// </summary>
    public class CustomStepper : ContentView
    {
        public static readonly BindableProperty MinValueProperty =
            BindableProperty.Create(nameof(MinValue), typeof(int), typeof(CustomStepper), 0);

        public static readonly BindableProperty MaxValueProperty =
            BindableProperty.Create(nameof(MaxValue), typeof(int), typeof(CustomStepper), int.MaxValue);

        /// <summary>
        /// The callback rewrites the label on each change. The label's initial "0" matches the
        /// default of 0, because no callback fires for a default value.
        /// </summary>
        public static readonly BindableProperty CounterProperty =
            BindableProperty.Create(nameof(Counter), typeof(int), typeof(CustomStepper), 0,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((CustomStepper)bindable).counterLabel.Text = newValue.ToString());

        public int MinValue
        {
            get => (int)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public int MaxValue
        {
            get => (int)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public int Counter
        {
            get => (int)GetValue(CounterProperty);
            set => SetValue(CounterProperty, value);
        }

        public event EventHandler RemoveElement;

        private readonly Label counterLabel;

        public CustomStepper()
        {
            var minusButton = new Button { Text = "−", WidthRequest = 44, BackgroundColor = Color.Transparent };
            minusButton.Clicked += (s, e) =>
            {
                // At or below the minimum the count is not lowered. For example, with MinValue 1
                // and Counter 1 the press raises RemoveElement and Counter stays 1.
                if (Counter <= MinValue)
                {
                    RemoveElement?.Invoke(this, EventArgs.Empty);
                    return;
                }
                Counter--;
            };

            var plusButton = new Button { Text = "+", WidthRequest = 44, BackgroundColor = Color.Transparent };
            plusButton.Clicked += (s, e) =>
            {
                // At MaxValue the press does nothing, and the default of int.MaxValue keeps the
                // increment from overflowing.
                if (Counter < MaxValue)
                {
                    Counter++;
                }
            };

            counterLabel = new Label
            {
                Text = "0",
                WidthRequest = 50,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { minusButton, counterLabel, plusButton }
            };
        }
    }
}
