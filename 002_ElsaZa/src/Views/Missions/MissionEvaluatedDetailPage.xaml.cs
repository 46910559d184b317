/*
 * Code-behind for a mission detail page that binds to a freshly created view model, points its
 * layout's back button at the shared missions navigation, and slides in from the bottom.
 */
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.ViewModels.Missions;
using Xamarin.Forms;

namespace ElsaZa.Views.Missions
{
    public partial class MissionEvaluatedDetailPage : ContentPage, IAnimationPage
    {
        public MissionEvaluatedDetailViewModel ViewModel { get; set; }

        public IPageAnimation PageAnimation { get; } = new SlidePageAnimation
        {
            Duration = AnimationDuration.Medium,
            Subtype = AnimationSubtype.FromBottom
        };

        public MissionEvaluatedDetailPage()
        {
            // Must run before baseLayout is touched, since it creates that named element.
            InitializeComponent();

            ViewModel = new MissionEvaluatedDetailViewModel();
            BindingContext = ViewModel;

            baseLayout.BackNavigation = NavigationHolder.Shared.MisionsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Regresar";
            baseLayout.Title = "Misiones";
        }

        /// <summary>
        /// Required by IAnimationPage; the page does nothing when its animation starts or finishes.
        /// </summary>
        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }
    }
}
