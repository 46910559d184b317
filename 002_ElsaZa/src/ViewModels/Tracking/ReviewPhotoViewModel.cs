/*
 * Collects camera photos in PhotosSource and sends them, with the evaluation's code and the
 * current period, as a single RecordEvaluationRQ. Evaluation must be set before Send runs. On
 * success the same photo objects are passed to a new SuccessPhotoPage and the photo-taking pages
 * are dropped from the tracking stack. On failure a toast shows and the photos stay for another
 * try.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using APIClient.CytaLio.Request;
using ElsaZa.Common;
using ElsaZa.Models;
using ElsaZa.Models.Movements;
using ElsaZa.Models.Profile;
using ElsaZa.Views.Templates.Modal;
using ElsaZa.Views.Tracking;
using WSClient;
using WSClient.CustomerArea.Request;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Tracking
{
    /// <summary>
    /// The photos taken for one evaluation (up to five, the page stops the camera at five and the
    /// sending at none) and their sending as the evaluation of the current period.
    /// </summary>
    public class ReviewPhotoViewModel : BaseViewModel
    {
        public Evaluation Evaluation { get; set; }
        public ObservableCollection<StreamMediaResult> PhotosSource { get; } = new ObservableCollection<StreamMediaResult>();
        public Command TakePhotoCommand { get; }
        public Command SendCommand { get; }

        public ReviewPhotoViewModel()
        {
            TakePhotoCommand = new Command(TakePhoto);
            SendCommand = new Command(Send);
        }

        private async void TakePhoto()
        {
            var mediaResult = await MediaUtility.Shared.TakePhoto2();
            // A null result, or one without bytes, is treated as no camera access, and nothing is
            // added.
            if (mediaResult?.Data == null)
            {
                ShowToastModal("Camara no disponible", "Se requiere permiso de acceso a la camara para tomar la fotografía", ToastModal.Type.ERROR);
                return;
            }
            PhotosSource.Add(mediaResult);
        }

        private async void Send()
        {
            IsBusy = true;
            // The period is fetched at send time; if the response carries none, PeriodId and Mes
            // are sent as null.
            var period = (await new GetCurrentPeriodRQ
            {
                Session = await TokenResource.Instance.CustomerArea()
            }.Send()).Period;

            var request = new RecordEvaluationRQ
            {
                Card = CustomerProfile.Instance.Card,
                CategoriaEvaluacion = Evaluation.Code,
                PeriodId = period?.PeriodId.ToString(),
                Mes = period?.PeriodNbr,
                // Nothing in the app reads the device's location.
                Latitude = "",
                Longitude = ""
            };
            // FileStream and FileName grow together, so the i-th stream belongs to the i-th name.
            // Each stream wraps that photo's own bytes.
            foreach (var photo in PhotosSource)
            {
                request.FileStream.Add(new MemoryStream(photo.Data));
                request.FileName.Add(photo.FileName);
            }

            var response = await request.Send();
            // IsBusy is cleared before either outcome, so the page is idle when the failure toast
            // or the success navigation runs.
            IsBusy = false;

            if (!response.Success)
            {
                ShowToastModal("Fotografía no enviada", response.Message, ToastModal.Type.ERROR);
                return;
            }

            var page = new SuccessPhotoPage { BaseTitle = Evaluation.Title };
            foreach (var photo in PhotosSource)
            {
                page.ViewModel.PhotosSource.Add(photo);
            }

            // Back from the success page leads to the evaluations ("Autoevaluación"): the pages of
            // the photos leave the stack.
            var navigation = NavigationHolder.Shared.TrackingNavigation;
            // The success page is pushed first, so a page stays on top while the ones beneath it
            // are removed.
            await navigation.PushAsync(page);
            // ToList copies the matching pages first, because RemovePage changes the
            // NavigationStack being searched.
            foreach (var done in navigation.NavigationStack.Where(it => it is AddPhotoPage || it is ReviewPhotoPage).ToList())
            {
                navigation.RemovePage(done);
            }
        }
    }
}
