// Stand-in for the FormsControls.Base package (animated page transitions), which no registry
// serves. The animations themselves are drawn by the package's platform renderers, which have no
// place here: AnimationNavigationPage is a plain NavigationPage that tells each IAnimationPage that
// its (instant) transition started and finished, as the renderers do.
using Xamarin.Forms;

namespace FormsControls.Base
{
    /// <summary>
    /// How long a page transition lasts.
    /// </summary>
    public enum AnimationDuration
    {
        Default,
        Medium,
        Middle,
        Long,
        Slow
    }

    /// <summary>
    /// The side a page transition comes from.
    /// </summary>
    public enum AnimationSubtype
    {
        FromBottom,
        FromLeft,
        FromRight
    }

    /// <summary>
    /// A page transition.
    /// </summary>
    public interface IPageAnimation
    {
        AnimationDuration Duration { get; set; }
        AnimationSubtype Subtype { get; set; }
    }

    /// <summary>
    /// A page that names its own transition and hears when it starts and ends.
    /// </summary>
    public interface IAnimationPage
    {
        IPageAnimation PageAnimation { get; }
        void OnAnimationStarted(bool isPopAnimation);
        void OnAnimationFinished(bool isPopAnimation);
    }

    /// <summary>
    /// The page slides in from the side its Subtype names.
    /// </summary>
    public class SlidePageAnimation : IPageAnimation
    {
        public AnimationDuration Duration { get; set; }
        public AnimationSubtype Subtype { get; set; }
    }

    /// <summary>
    /// The page fades in.
    /// </summary>
    public class FadePageAnimation : IPageAnimation
    {
        public AnimationDuration Duration { get; set; }
        public AnimationSubtype Subtype { get; set; }
    }

    /// <summary>
    /// A NavigationPage whose pushes and pops run the pages' transitions.
    /// </summary>
    public class AnimationNavigationPage : NavigationPage
    {
        public AnimationNavigationPage(Page root) : base(root)
        {
            Pushed += (sender, e) => RunAnimation(e.Page, false);
            Popped += (sender, e) => RunAnimation(e.Page, true);
        }

        private static void RunAnimation(Page page, bool isPopAnimation)
        {
            if (page is IAnimationPage animationPage)
            {
                animationPage.OnAnimationStarted(isPopAnimation);
                animationPage.OnAnimationFinished(isPopAnimation);
            }
        }
    }
}
