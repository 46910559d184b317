/*
 * Builds the add-photo page of the tracking tab, bound to a view model created with the page,
 * sliding in from the right through the FormsControls page animation.
 */
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.ViewModels.Tracking;
using Xamarin.Forms;

namespace ElsaZa.Views.Tracking
{
    public partial class AddPhotoPage : ContentPage, IAnimationPage
    {
        public AddPhotoViewModel ViewModel { get; } = new AddPhotoViewModel();

        public IPageAnimation PageAnimation { get; }

        /// <summary>
        /// The title of the evaluation the photo is for.
        /// </summary>
        public string BaseTitle
        {
            // Set-only and written straight to baseLayout, so it works only after the constructor
            // has run InitializeComponent.
            set
            {
                baseLayout.Title = value;
            }
        }

        public AddPhotoPage()
        {
            PageAnimation = new SlidePageAnimation { Duration = AnimationDuration.Medium, Subtype = AnimationSubtype.FromRight };

            InitializeComponent();

            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;

            baseLayout.BackNavigation = NavigationHolder.Shared.TrackingNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Regresar";
        }

        /// <summary>
        /// Both animation callbacks are required by IAnimationPage and do nothing here.
        /// </summary>
        public void OnAnimationFinished(bool isPopAnimation) { }

        public void OnAnimationStarted(bool isPopAnimation) { }
    }
}
