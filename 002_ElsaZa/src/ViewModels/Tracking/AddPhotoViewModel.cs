/*
 * Lets the user take one photo for an evaluation and hands it to a review page. TakePhotoCommand
 * runs TakePhoto, which checks that the camera can capture and then takes the photo through
 * MediaUtility. It then pushes a ReviewPhotoPage onto the tracking navigation stack, carrying the
 * photo and the Evaluation held by this view model.
 */
using System;
using Xamarin.Essentials;
using ElsaZa.Common;
using ElsaZa.Models;
using ElsaZa.Models.Movements;
using ElsaZa.Session;
using ElsaZa.Views.Templates.Modal;
using ElsaZa.Views.Tracking;
using WSClient;
using Xamarin.Forms;
using WSClient.Model.Enum;

namespace ElsaZa.ViewModels.Tracking
{
    public class AddPhotoViewModel : BaseViewModel
    {
        /// <summary>
        /// Passed on unchanged to the review page, so it should be assigned before the command
        /// runs.
        /// </summary>
        public Evaluation Evaluation { get; set; }
        public Command TakePhotoCommand { get; }

        public AddPhotoViewModel()
        {
            TakePhotoCommand = new Command(TakePhoto);
        }

        /// <summary>
        /// There are two early exits, each showing an error toast. The first is when capture is
        /// unsupported. The second is when the result or its Data is null, which is reported as a
        /// missing camera permission.
        /// </summary>
        private async void TakePhoto()
        {
            if (!MediaPicker.IsCaptureSupported)
            {
                ShowToastModal("Camara no disponible", "La camara no está disponible en este dispositivo", ToastModal.Type.ERROR);
                return;
            }

            var mediaResult = await MediaUtility.Shared.TakePhoto2();

            if (mediaResult?.Data == null)
            {
                ShowToastModal("Camara no disponible", "Se requiere permiso de acceso a la camara para tomar la fotografía", ToastModal.Type.ERROR);
                return;
            }

            ReviewPhotoPage page = new ReviewPhotoPage();
            page.ViewModel.PhotosSource.Add(mediaResult);
            page.ViewModel.Evaluation = Evaluation;

            await NavigationHolder.Shared.TrackingNavigation.PushAsync(page);
        }
    }
}
