/*
 * Builds the mission audio review screen: the constructor wraps the sliderTime control in a view
 * model, binds it, hands it the layout's main container and sets up the header's back navigation.
 */
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.ViewModels.Missions;
using Xamarin.Forms;

namespace ElsaZa.Views.Missions
{
    public partial class MissionAudioReviewPage : ContentPage, IAnimationPage
    {
        public MissionAudioReviewViewModel ViewModel { get; set; }
        public IPageAnimation PageAnimation { get; } = new SlidePageAnimation
        {
            Duration = AnimationDuration.Medium,
            Subtype = AnimationSubtype.FromBottom
        };

        public MissionAudioReviewPage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the x:Name field sliderTime is only
            // assigned there.
            ViewModel = new MissionAudioReviewViewModel(sliderTime);
            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.BackNavigation = NavigationHolder.Shared.MisionsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Regresar";
            baseLayout.Title = "Misión";
        }

        /// <summary>
        /// IAnimationPage requires both callbacks; they do nothing here.
        /// </summary>
        public void OnAnimationStarted(bool isPopAnimation)
        {
            
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
            
        }
    }
}
