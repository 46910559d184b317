/*
 * Builds the client details screen: it creates its own view model as binding context, points the
 * shared base layout's back button at the search-client navigation, and sets the header text.
 */
using ElsaZa.Common;
using ElsaZa.ViewModels.SearchClient;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.SearchClient
{
    public partial class ClientDetailsPage : ContentPage, FormsControls.Base.IAnimationPage
    {
        public ClientDetailsViewModel ViewModel { get; set; }

        /// <summary>
        /// Exposed through the animation page interface so this page slides in from the bottom at
        /// medium duration.
        /// </summary>
        public FormsControls.Base.IPageAnimation PageAnimation { get; } =
            new FormsControls.Base.SlidePageAnimation()
            {
                Duration = FormsControls.Base.AnimationDuration.Medium,
                Subtype = FormsControls.Base.AnimationSubtype.FromBottom
            };

        public ClientDetailsPage()
        {
            // Must run first, because baseLayout is a XAML-named element that is only assigned
            // inside this call.
            InitializeComponent();

            ViewModel = new ClientDetailsViewModel();
            BindingContext = ViewModel;

            baseLayout.BackNavigation = NavigationHolder.Shared.SearchClientNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Regresar";
            baseLayout.Title = "Detalle de cliente";
        }

        /// <summary>
        /// Both animation callbacks are required by the interface and do nothing for this page.
        /// </summary>
        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }
    }
}
