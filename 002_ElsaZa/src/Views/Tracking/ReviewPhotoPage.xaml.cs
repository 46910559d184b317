/*
 * Shows captured photos for review on a page that slides up from the bottom, with the view model
 * as binding context, and removes a photo from the view model's collection when it is tapped.
 */
using System;
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.ViewModels.Tracking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Tracking
{
	public partial class ReviewPhotoPage : ContentPage, IAnimationPage
    {
        public ReviewPhotoViewModel ViewModel { get; }

        public IPageAnimation PageAnimation { get; }

        public ReviewPhotoPage()
        {
            ViewModel = new ReviewPhotoViewModel();

            PageAnimation = new SlidePageAnimation { Duration = AnimationDuration.Medium, Subtype = AnimationSubtype.FromBottom };

            InitializeComponent();

            BindingContext = ViewModel;

            // baseLayout.main exists only after InitializeComponent, so this must run after it.
            ViewModel.BaseContainer = baseLayout.main;

            baseLayout.BackNavigation = NavigationHolder.Shared.TrackingNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Cancelar";
            baseLayout.Title = $"Fotografía Capturada";
        }

        public void OnAnimationFinished(bool isPopAnimation) { }

        public void OnAnimationStarted(bool isPopAnimation) { }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tap's parameter is cast directly, so any parameter that is not a
            // StreamMediaResult throws InvalidCastException here.
            var photo = (Models.StreamMediaResult)((TappedEventArgs) e).Parameter;
            ViewModel.PhotosSource.Remove(photo);
        }
    }
}
