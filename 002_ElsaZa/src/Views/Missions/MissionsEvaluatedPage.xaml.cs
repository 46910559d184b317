/*
 * Code-behind for a page that lists evaluated missions and slides in from the right. It binds to a
 * single shared view model, so filter and search state outlive this page. The constructor resets
 * the filter, loads the missions, and then wires the layout's container and back navigation.
 */
using FormsControls.Base;
using ElsaZa.ViewModels.Missions;
using Xamarin.Forms;

namespace ElsaZa.Views.Missions
{
    public partial class MissionsEvaluatedPage : ContentPage, IAnimationPage
    {
        public IPageAnimation PageAnimation { get; }

        public MissionsEvaluatedPage()
        {
            PageAnimation = new SlidePageAnimation() { Duration = AnimationDuration.Medium, Subtype = AnimationSubtype.FromRight };

            InitializeComponent();

            BindingContext = MissionsEvaluatedViewModel.Shared;
            // The filter is cleared before GetMissions, so the first load starts unfiltered.
            MissionsEvaluatedViewModel.Shared.CleanFilter();
            MissionsEvaluatedViewModel.Shared.GetMissions();
            MissionsEvaluatedViewModel.Shared.BaseContainer = baseLayout.main;
            baseLayout.BackNavigation = Common.NavigationHolder.Shared.MisionsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Misiones";
            baseLayout.Title = "Misiones";
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        private void searchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Re-queries the missions on each text change.
            MissionsEvaluatedViewModel.Shared.GetMissions();
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Only resets the search text; no reload is called here.
            MissionsEvaluatedViewModel.Shared.SearchText = string.Empty;
        }
    }
}
