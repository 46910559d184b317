// Stand-in for the ProgressRing.Forms.Plugin package, which no registry serves (XAML names the
// assembly ProgressRing.Forms.Plugin). The ring is drawn by the package's platform renderers, which
// have no place here: ProgressRing is a ProgressBar whose Progress follows AnimatedProgress at once.
using Xamarin.Forms;

namespace ProgressRingControl.Forms.Plugin
{
    /// <summary>
    /// A round progress bar.
    /// </summary>
    public class ProgressRing : ProgressBar
    {
        public static readonly BindableProperty RingThicknessProperty =
            BindableProperty.Create(nameof(RingThickness), typeof(double), typeof(ProgressRing), 5d);

        public static readonly BindableProperty RingBaseColorProperty =
            BindableProperty.Create(nameof(RingBaseColor), typeof(Color), typeof(ProgressRing), Color.Gray);

        public static readonly BindableProperty RingProgressColorProperty =
            BindableProperty.Create(nameof(RingProgressColor), typeof(Color), typeof(ProgressRing), Color.Red);

        public static readonly BindableProperty AnimationLengthProperty =
            BindableProperty.Create(nameof(AnimationLength), typeof(uint), typeof(ProgressRing), 800u);

        public static readonly BindableProperty AnimatedProgressProperty =
            BindableProperty.Create(nameof(AnimatedProgress), typeof(double), typeof(ProgressRing), 0d,
                propertyChanged: (bindable, oldValue, newValue) => ((ProgressRing)bindable).Progress = (double)newValue);

        public double RingThickness
        {
            get { return (double)GetValue(RingThicknessProperty); }
            set { SetValue(RingThicknessProperty, value); }
        }

        public Color RingBaseColor
        {
            get { return (Color)GetValue(RingBaseColorProperty); }
            set { SetValue(RingBaseColorProperty, value); }
        }

        public Color RingProgressColor
        {
            get { return (Color)GetValue(RingProgressColorProperty); }
            set { SetValue(RingProgressColorProperty, value); }
        }

        /// <summary>
        /// How long, in milliseconds, the ring takes to reach AnimatedProgress.
        /// </summary>
        public uint AnimationLength
        {
            get { return (uint)GetValue(AnimationLengthProperty); }
            set { SetValue(AnimationLengthProperty, value); }
        }

        /// <summary>
        /// The progress to show, from 0 to 1.
        /// </summary>
        public double AnimatedProgress
        {
            get { return (double)GetValue(AnimatedProgressProperty); }
            set { SetValue(AnimatedProgressProperty, value); }
        }
    }
}
