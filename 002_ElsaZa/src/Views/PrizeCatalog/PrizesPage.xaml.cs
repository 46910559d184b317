/*
 * Shows the prize catalog as a page that slides in from the bottom, with a scrollable prize list,
 * a search entry and a header whose vertical position follows the scroll. The page creates a
 * PrizesViewModel, binds to it, and sends search text changes and the clear action to its
 * ApplyFilter. Scroll events move the header through the view model's HeaderPositionY. Tapping a
 * prize opens a PrizeDetailPage on the shared benefits navigation stack.
 */
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.ViewModels.PrizeCatalog;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ElsaZa.Views.PrizeCatalog
{
    public partial class PrizesPage : ContentPage, IAnimationPage
    {
        public PrizesViewModel ViewModel { get; }
        /// <summary>
        /// Header offset that prizes_Scrolled keeps between -80 and 0.
        /// </summary>
        double headerPosition { get; set; }

        public PrizesPage()
        {
            ViewModel = new PrizesViewModel();
            PageAnimation = new SlidePageAnimation() { Duration = AnimationDuration.Medium, Subtype = AnimationSubtype.FromBottom };
            InitializeComponent();
            // Must run after InitializeComponent, because Content and its "ItemPrize" resource
            // only exist once the XAML is loaded. A root other than a Grid would make this cast
            // throw.
            BuildLayout((DataTemplate)((Grid)Content).Resources["ItemPrize"]);

            baseLayout.main.Children.Add(new Views.Templates.PointIndicator(),
                                         Constraint.RelativeToParent((parent) => {
                                             // X is taken from the main page width rather than
                                             // from the parent, so the indicator sits 74 units in
                                             // from the app's right edge.
                                             return Application.Current.MainPage.Width - 74;
                                         }),
                                         Constraint.RelativeToParent((parent) => {
                                             return parent.Height * 0.33;
                                         }),
                                         null, null);

            baseLayout.BackNavigation = NavigationHolder.Shared.BenefitsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Premios";
            baseLayout.Title = "Catálogo de Premios";

            this.BindingContext = ViewModel;

        }

        public IPageAnimation PageAnimation { get; }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {

        }

        private void searchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel.ApplyFilter();
        }

        private void prizes_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // Offsets at or above the top are ignored, so the header does not move during an
            // overscroll at the top.
            if (e.VerticalOffset > 0)
            {
                if (e.VerticalDelta < 0)
                {
                    // Scrolling up gives a negative delta, which raises the header toward 0. For
                    // example, -50 with a delta of -20 becomes -30.
                    headerPosition -= e.VerticalDelta;
                    headerPosition = headerPosition >= 0 ? 0 : headerPosition;
                    ViewModel.HeaderPositionY = Constraint.Constant(headerPosition);
                }
                else
                {
                    headerPosition -= e.VerticalDelta;
                    // Scrolling down lowers the header. For example, -50 with a delta of 45 would
                    // be -95 and is clamped to -80.
                    headerPosition = headerPosition < -80 ? -80 : headerPosition;
                    ViewModel.HeaderPositionY = Constraint.Constant(headerPosition);
                }
            }
            else
            {
                return;
            }

            HideCategory();
        }

        private void ShowCategory_Tapped(object sender, EventArgs e)
        {
        }

        private void HideCategory()
        {
        }

        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            // IsBusy stops a second tap from pushing another detail page while the first push is
            // still pending.
            if (ViewModel.IsBusy) return;

            ViewModel.IsBusy = true;
            await Task.Delay(100);

            // The tapped element's parameter must be a PrizeExchangedPrize, or this cast throws.
            var prize = (PrizeExchangedPrize)((TappedEventArgs)e).Parameter;

            PrizeDetailPage prD = new PrizeDetailPage();
            prD.ViewModel.Prize = prize;
            await NavigationHolder.Shared.BenefitsNavigation.PushAsync(prD);
            ViewModel.IsBusy = false;
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            ((TappedEventArgs)e).Parameter.ToString();
            HideCategory();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            HideCategory();
        }

        private void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            HideCategory();
        }

        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            // Empties the search text, then reapplies the filter with the empty text.
            ViewModel.SearchText = "";
            ViewModel.ApplyFilter();
        }
    }
}
