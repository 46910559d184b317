/*
 * Builds a page that slides in from the bottom, binds it to a transactions view model and sets the
 * shared layout's back navigation and titles. As the list scrolls, a header offset is tracked and
 * passed to the view model as a constant constraint, hiding the header while scrolling down and
 * showing it again while scrolling up.
 */
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.Models.Goals;
using ElsaZa.ViewModels.Goals;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Goals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionsPage : ContentPage, IAnimationPage
    {
        public TransactionsViewModel ViewModel { get; }
        public IPageAnimation PageAnimation { get; }
        private double headerPosition { get; set; }
        public TransactionsPage()
        {
            ViewModel = new TransactionsViewModel();
            PageAnimation = new SlidePageAnimation
            {
                Duration = AnimationDuration.Medium,
                Subtype = AnimationSubtype.FromBottom
            };

            InitializeComponent();
            // Must follow InitializeComponent, since baseLayout exists only once the XAML is
            // loaded.
            ViewModel.BaseContainer = baseLayout.main;

            BindingContext = ViewModel;

            baseLayout.BackNavigation = NavigationHolder.Shared.GoalsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Mis Metas";
            baseLayout.Title = "Transacciones";

        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        private void transactions_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // Events at or above the top of the list are ignored, so the header does not move.
            if (e.VerticalOffset <= 0) return;
            if (e.VerticalDelta < 0)
            {
                // Upward scroll moves the header back down, capped at 0: from -30, a delta of -20
                // gives -10.
                this.headerPosition -= e.VerticalDelta;
                this.headerPosition = this.headerPosition >= 0 ? 0 : this.headerPosition;
                ViewModel.HeaderPositionY = Constraint.Constant(headerPosition);
            }
            else
            {
                this.headerPosition -= e.VerticalDelta;
                // Downward scroll moves the header up, held at -140: from -130, a delta of 30
                // gives -160, clamped to -140.
                this.headerPosition = this.headerPosition < -140 ? -140 : this.headerPosition;
                ViewModel.HeaderPositionY = Constraint.Constant(headerPosition);
            }
        }
    }
}
