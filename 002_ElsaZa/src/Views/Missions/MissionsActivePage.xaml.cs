/*
 * Shows the active missions list with the shared MissionsActiveViewModel as binding context. The
 * constructor clears any earlier filter, loads missions, gives the view model the layout's main
 * container and sets up the back button. Typing in the search entry reloads the list, and a tap
 * clears the search text.
 */
using FormsControls.Base;
using Xamarin.Forms;
using ElsaZa.ViewModels.Missions;
using ElsaZa.Common;

namespace ElsaZa.Views.Missions
{
    public partial class MissionsActivePage : ContentPage, IAnimationPage
    {

        public IPageAnimation PageAnimation
        {
            get;
        }


        public MissionsActivePage()
        {
            this.PageAnimation = new SlidePageAnimation()
            {
                Duration = AnimationDuration.Medium,
                Subtype = AnimationSubtype.FromBottom,
            };
            InitializeComponent();
            BindingContext = MissionsActiveViewModel.Shared;
            // The view model is shared across page instances, so the filter is cleared before
            // loading to drop an earlier search.
            MissionsActiveViewModel.Shared.CleanFilter();
            MissionsActiveViewModel.Shared.GetMissions();
            // baseLayout exists only after InitializeComponent.
            MissionsActiveViewModel.Shared.BaseContainer = baseLayout.main;
            baseLayout.BackNavigation = NavigationHolder.Shared.MisionsNavigation;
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
            // Reloads on every keystroke.
            MissionsActiveViewModel.Shared.GetMissions();
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Only resets SearchText and does not call GetMissions itself.
            MissionsActiveViewModel.Shared.SearchText = string.Empty;
        }
    }
}
