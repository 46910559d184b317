/*
 * Shows the tracking points page, which slides in from the bottom and opens an intro modal once
 * per page instance. The constructor builds the view model, sets the goal item template, binds the
 * page and configures the back navigation before calling Init. The intro modal can be opened from
 * OnAppearing or, on Android, from OnAnimationFinished, and MessageShowed makes whichever runs
 * first the only one that opens it. A second period modal opens from an event handler and calls
 * ChangePeriod on the view model when it closes.
 */
using FormsControls.Base;
using ElsaZa.ViewModels.Tracking;
using ElsaZa.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using ElsaZa.Common;

namespace ElsaZa.Views.Tracking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPointsPage : ContentPage, IAnimationPage
    {

        public MyPointsViewModel ViewModel { get; }
        /// <summary>
        /// Shared by OnAppearing and OnAnimationFinished, so the intro modal opens at most once for
        /// this page instance.
        /// </summary>
        private bool MessageShowed { get; set; }

        public MyPointsPage()
        {
            PageAnimation = new SlidePageAnimation()
            {
                Duration = AnimationDuration.Medium,
                Subtype = AnimationSubtype.FromBottom
            };
            ViewModel = new MyPointsViewModel();

            InitializeComponent();
            // Must come after InitializeComponent, because that call is what assigns the goals
            // element.
            BindableLayout.SetItemTemplate(goals, CreateLevelTemplate());

            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;

            baseLayout.BackNavigation = NavigationHolder.Shared.TrackingNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Regresar";

            ViewModel.Init();

        }

        protected override void OnAppearing()
        {
            if (!MessageShowed) {
                MessageShowed = true;
                OpenModal();
            }
        }

        private async void CloseModal_Tapped(object sender, EventArgs e)
        {
            // The fade and shrink run in parallel, and the container is hidden only after both
            // finish, so the closing animation stays visible.
            await Task.WhenAll(
                   modalBackground.FadeTo(0, 300, Easing.SinInOut),
                   modal.ScaleTo(0, 300, Easing.SinInOut)
                );
            modalContainer.IsVisible = false;
        }
        
        private async void OpenModal() {
            modalContainer.IsVisible = true;
            // Opacity and scale are reset to zero first, so each opening animates from a hidden
            // start.
            modalBackground.Opacity = 0;
            modal.Scale = 0;
            await Task.WhenAll(
                   modalBackground.FadeTo(0.8, 300, Easing.SinInOut),
                   modal.ScaleTo(1, 300, Easing.SinInOut)
                );
        }

        private async void ClosePeriodModal_Tapped(object sender, EventArgs e)
        {
            await Task.WhenAll(
                   periodModalBackground.FadeTo(0, 300, Easing.SinInOut),
                   periodModal.ScaleTo(0, 300, Easing.SinInOut)
                );
            periodModalContainer.IsVisible = false;
            // Runs only after the period modal is fully hidden.
            ViewModel.ChangePeriod();
        }

        private async void OpenPeriodModal(object sender, EventArgs e)
        {
            periodModalContainer.IsVisible = true;
            periodModalBackground.Opacity = 0;
            periodModal.Scale = 0;
            await Task.WhenAll(
                   periodModalBackground.FadeTo(0.8, 300, Easing.SinInOut),
                   periodModal.ScaleTo(1, 300, Easing.SinInOut)
                );
        }

        public IPageAnimation PageAnimation { get; }

        public void OnAnimationFinished(bool isPopAnimation)
        {
            // Only a push on Android opens the modal here, and only if OnAppearing has not already
            // opened it.
            if (Device.RuntimePlatform == "Android" && !isPopAnimation && !MessageShowed) {
                MessageShowed = true;
                OpenModal();
            }
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }
    }
}
