// Stand-in for the Lottie.Forms package, which no registry serves (XAML names the assembly
// Lottie.Forms). The animation is drawn by the package's platform renderers, which have no place
// here: AnimationView is a plain view that holds what the pages set on it.
using Xamarin.Forms;

namespace Lottie.Forms
{
    /// <summary>
    /// Where Animation is looked up.
    /// </summary>
    public enum AnimationSource
    {
        AssetOrBundle
    }

    /// <summary>
    /// What a repeating animation does at its end.
    /// </summary>
    public enum RepeatMode
    {
        Restart,
        Reverse
    }

    /// <summary>
    /// Shows a Lottie animation file.
    /// </summary>
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView), null);

        public static readonly BindableProperty AnimationSourceProperty =
            BindableProperty.Create(nameof(AnimationSource), typeof(AnimationSource), typeof(AnimationView), AnimationSource.AssetOrBundle);

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), true);

        public static readonly BindableProperty RepeatModeProperty =
            BindableProperty.Create(nameof(RepeatMode), typeof(RepeatMode), typeof(AnimationView), RepeatMode.Restart);

        /// <summary>
        /// The animation file, e.g. "loading.json".
        /// </summary>
        public string Animation
        {
            get { return (string)GetValue(AnimationProperty); }
            set { SetValue(AnimationProperty, value); }
        }

        public AnimationSource AnimationSource
        {
            get { return (AnimationSource)GetValue(AnimationSourceProperty); }
            set { SetValue(AnimationSourceProperty, value); }
        }

        public bool AutoPlay
        {
            get { return (bool)GetValue(AutoPlayProperty); }
            set { SetValue(AutoPlayProperty, value); }
        }

        public RepeatMode RepeatMode
        {
            get { return (RepeatMode)GetValue(RepeatModeProperty); }
            set { SetValue(RepeatModeProperty, value); }
        }
    }
}
