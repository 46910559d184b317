using FormsControls.Base;
using Xamarin.Forms;

namespace ElsaZa.Common
{
    /// <summary>
    /// The navigation stacks of the main page's tabs. Each area pushes its pages on its own
    /// stack; MainPage and DevelMainPage fill them when they are built.
    /// </summary>
    public class NavigationHolder
    {
        public static NavigationHolder Shared { get; } = new NavigationHolder();

        private NavigationHolder() { }

        public INavigation BenefitsNavigation { get; set; }
        public INavigation MisionsNavigation { get; set; }
        public INavigation GoalsNavigation { get; set; }
        public INavigation TrackingNavigation { get; set; }
        public INavigation MyAccountNavigation { get; set; }
        public INavigation SearchClientNavigation { get; set; }

        /// <summary>
        /// The Benefits tab itself, so that other tabs can switch to it.
        /// </summary>
        public Page BenefitPage { get; set; }

        /// <summary>
        /// Adds a tab to the main page: the tab's root page in its own navigation stack. The
        /// stack's Navigation is the one the tab's pages push on.
        /// </summary>
        public static NavigationPage AddTab(TabbedPage mainPage, Page root, string title, string icon)
        {
            var stack = new AnimationNavigationPage(root)
            {
                Title = title,
                IconImageSource = icon
            };
            mainPage.Children.Add(stack);
            return stack;
        }
    }
}
