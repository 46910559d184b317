/*
 * Builds the transactions page under My Account: it slides up from the bottom, loads its data once
 * in the constructor through ViewModel.Init, and moves a floating header with the list's
 * scrolling.
 */
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.ViewModels.UserInfo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.UserInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionsPage : ContentPage, IAnimationPage
    {
        public TransactionsViewModel ViewModel { get; }
        public IPageAnimation PageAnimation { get; }
        /// <summary>
        /// Header offset, kept between -140 and 0 and carried from one scroll event to the next.
        /// </summary>
        private double headerPosition;

        public TransactionsPage()
        {
            ViewModel = new TransactionsViewModel();
            PageAnimation = new SlidePageAnimation
            {
                Duration = AnimationDuration.Medium,
                Subtype = AnimationSubtype.FromBottom
            };

            InitializeComponent();
            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;

            baseLayout.BackNavigation = NavigationHolder.Shared.MyAccountNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Mi Cuenta";
            baseLayout.Title = "Movimientos";

            ViewModel.Init();
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        /// <summary>
        /// Slides the floating header against the scroll, between its resting place (0) and
        /// hidden (-140).
        /// </summary>
        private void transactions_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // Events at or above the top of the list leave the header where it is.
            if (e.VerticalOffset <= 0) return;
            headerPosition -= e.VerticalDelta;
            // Example: at -40, scrolling down by 30 gives -70; by 120 gives -160, clamped to -140;
            // scrolling up by 50 from -20 gives 30, clamped to 0.
            headerPosition = headerPosition > 0 ? 0 : headerPosition < -140 ? -140 : headerPosition;
            ViewModel.HeaderPositionY = Constraint.Constant(headerPosition);
        }
    }
}
