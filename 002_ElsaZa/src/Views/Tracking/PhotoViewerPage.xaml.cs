/*
 * Shows one loaded photo on a page that slides in from the bottom. The constructor creates the
 * view model, binds it, and sets up the shared header layout with a close button tied to the
 * tracking navigation. Callers set the photo through the write-only ImageSource property.
 */
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.Models;
using ElsaZa.ViewModels.Tracking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Tracking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoViewerPage : ContentPage, IAnimationPage
    {

        public IPageAnimation PageAnimation { get; }
        public PhotoViewerViewModel ViewModel { get; }

        /// <summary>
        /// Write-only: each assignment replaces the image element's source with the result's
        /// Source, so a null result fails when Source is read.
        /// </summary>
        public StreamMediaResult ImageSource
        {
            set
            {
                this.image.Source = value.Source;
            }
        }


        public PhotoViewerPage()
        {
            ViewModel = new PhotoViewerViewModel();
            PageAnimation = new SlidePageAnimation()
            {
                Duration = AnimationDuration.Medium,
                Subtype = AnimationSubtype.FromBottom
            };
            // Must run before the baseLayout settings below, because the named XAML elements exist
            // only once the markup has loaded.
            InitializeComponent();


            BindingContext = ViewModel;
            this.baseLayout.BackNavigation = NavigationHolder.Shared.TrackingNavigation;
            this.baseLayout.BackButtonImage = "ico_cerrar_default";
            this.baseLayout.ShowBackButton = true;
            this.baseLayout.ShowCartButton = false;
            this.baseLayout.ShowNotificationButton = false;
            this.baseLayout.BackButtonTitle = "";
            this.baseLayout.Title = "Fotografía Cargada";
        }




        /// <summary>
        /// The animation callbacks are left empty; the page does no work when its slide starts or
        /// ends.
        /// </summary>
        public void OnAnimationFinished(bool isPopAnimation)
        {

        }

        public void OnAnimationStarted(bool isPopAnimation)
        {

        }
    }
}
