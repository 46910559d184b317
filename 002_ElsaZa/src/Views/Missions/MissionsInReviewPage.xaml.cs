/*
 * Lists missions in review through a view model reached via the static Shared property; the
 * constructor binds to it, resets its filter, loads missions and sets up the back navigation,
 * while search edits reload the list and a tap clears the search text.
 */
using System;

using Xamarin.Forms;

namespace ElsaZa.Views.Missions
{
    public partial class MissionsInReviewPage : ContentPage, FormsControls.Base.IAnimationPage
    {
        public FormsControls.Base.IPageAnimation PageAnimation { get; }

        public MissionsInReviewPage()
        {
            // PageAnimation has only a getter, so it can be set only here in the constructor; the
            // page slides in from the bottom over the long duration.
            PageAnimation = new FormsControls.Base.SlidePageAnimation
            {
                Duration = FormsControls.Base.AnimationDuration.Long,
                Subtype = FormsControls.Base.AnimationSubtype.FromBottom,
            };

            InitializeComponent();

            BindingContext = ViewModels.Missions.MissionsInReviewViewModel.Shared;

            // CleanFilter runs before GetMissions, so the first fetch follows the filter reset.
            ViewModels.Missions.MissionsInReviewViewModel.Shared.CleanFilter();
            ViewModels.Missions.MissionsInReviewViewModel.Shared.GetMissions();
            ViewModels.Missions.MissionsInReviewViewModel.Shared.BaseContainer = baseLayout.main;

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

            // GetMissions runs on every text change, once per keystroke, with no delay.
            ViewModels.Missions.MissionsInReviewViewModel.Shared.GetMissions();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Only the view model's SearchText is cleared here; this handler makes no fetch
            // itself.
            ViewModels.Missions.MissionsInReviewViewModel.Shared.SearchText = string.Empty;
        }
    }
}
