/*
 * Shows a tracking page that slides in from the right and binds its XAML to a
 * SuccessPhotoViewModel. The shared base layout gets back navigation to the tracking flow, and
 * tapping a photo hands it to the view model.
 */
using System;
using ElsaZa.Common;
using ElsaZa.Models;
using ElsaZa.ViewModels.Tracking;
using FormsControls.Base;
using Xamarin.Forms;


namespace ElsaZa.Views.Tracking
{
    public partial class SuccessPhotoPage : ContentPage,  IAnimationPage
    {
        public SuccessPhotoViewModel ViewModel
        {
            get;
        } = new SuccessPhotoViewModel();

        /// <summary>
        /// Write-only; it only forwards the value to the base layout's title.
        /// </summary>
        public string BaseTitle
        {
            set
            {
                baseLayout.Title = value;
            }
        }

        public SuccessPhotoPage()
        {
            PageAnimation = new SlidePageAnimation
            {
                Duration = AnimationDuration.Slow,
                Subtype = AnimationSubtype.FromRight
            };
            
            // Must run before the following lines, which use the XAML-created baseLayout.
            InitializeComponent();

            BindingContext = this.ViewModel;

            ViewModel.BaseContainer = baseLayout.main;
            
            baseLayout.BackNavigation = NavigationHolder.Shared.TrackingNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Autoevaluación";
        }

        /// <summary>
        /// Get-only, so it can be assigned only in the constructor.
        /// </summary>
        public IPageAnimation PageAnimation { get; }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Throws InvalidCastException unless the tap's parameter is a StreamMediaResult.
            StreamMediaResult photoObject = (StreamMediaResult)((TappedEventArgs)e).Parameter;
            ViewModel.ShowPhoto(photoObject);
        }
    }
}
