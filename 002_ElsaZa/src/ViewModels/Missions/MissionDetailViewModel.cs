/*
 * Runs the mission detail page's one action button, choosing by the mission's type id. Photo,
 * video and file missions get a file from the camera or a picker and send it with InsertMissionRQ,
 * filled from CustomerProfile; on success the mission is marked participated and
 * MissionCompletePage is pushed. Audio missions keep one AudioRecorderService across two taps and
 * pass it, with the elapsed time, to MissionAudioReviewPage. Any other id opens the trivia page.
 * IsRecording and Mission both feed ParticipateText, and IsBusy is set only while a file is
 * uploaded.
 */
using System;
using System.Threading.Tasks;
using APIClient.Misiones.Request;
using APIClient.Models;
using ElsaZa.Common;
using ElsaZa.Models.Missions;
using ElsaZa.Models.Profile;
using ElsaZa.Views.Missions;
using ElsaZa.Views.Templates.Modal;
using Plugin.AudioRecorder;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Missions
{
    /// <summary>
    /// An active mission and how it is done, by its kind (Configuration's MissionType ids): photo,
    /// video and file missions take or pick their evidence and upload it; audio missions record
    /// (Participate starts, a second tap stops) and go on to review the recording; trivia missions
    /// open their questions.
    /// </summary>
    public class MissionDetailViewModel : BaseViewModel
    {
        private Mission mission;

        public Mission Mission
        {
            get => mission;
            set
            {
                // The button label depends on the mission type, so a new mission also has to
                // refresh ParticipateText.
                SetProperty(ref mission, value);
                OnPropertyChanged(nameof(ParticipateText));
            }
        }

        private bool isRecording;

        public bool IsRecording
        {
            get => isRecording;
            set
            {
                // Flips the audio button between "GRABAR AUDIO" and "DETENER GRABACIÓN" as
                // recording starts and stops.
                SetProperty(ref isRecording, value);
                OnPropertyChanged(nameof(ParticipateText));
            }
        }

        /// <summary>
        /// The text of the button that does the mission.
        /// </summary>
        public string ParticipateText
        {
            get
            {
                // With no Mission yet, the switch value is null, matches no case and falls to the
                // default label.
                switch (Mission?.Type.IdType)
                {
                    case Configuration.Configuration.MissionTypePhoto:
                        return "TOMAR FOTO";
                    case Configuration.Configuration.MissionTypeVideo:
                        return "GRABAR VIDEO";
                    case Configuration.Configuration.MissionTypeAudio:
                        return IsRecording ? "DETENER GRABACIÓN" : "GRABAR AUDIO";
                    case Configuration.Configuration.MissionTypeFile:
                        return "SUBIR ARCHIVO";
                    // Trivia and any type id not listed above both get this label.
                    default:
                        return "RESPONDER TRIVIA";
                }
            }
        }

        public Command ParticipateCommand { get; }

        /// <summary>
        /// Kept between the two taps: the first tap creates and starts the recorder, and the second
        /// stops it and passes it on, together with the elapsed time measured from recordingStart.
        /// </summary>
        private AudioRecorderService recorder;
        private DateTime recordingStart;

        public MissionDetailViewModel()
        {
            ParticipateCommand = new Command(Participate);
        }

        private async void Participate()
        {
            // IsBusy is only set by Upload, so this blocks taps while a file is sent; it does not
            // block the two recording taps.
            if (IsBusy)
            {
                return;
            }

            FileResult file;
            switch (Mission.Type.IdType)
            {
                case Configuration.Configuration.MissionTypePhoto:
                    file = await MediaPicker.CapturePhotoAsync();
                    break;
                case Configuration.Configuration.MissionTypeVideo:
                    file = await MediaPicker.CaptureVideoAsync();
                    break;
                case Configuration.Configuration.MissionTypeFile:
                    file = await FilePicker.PickAsync();
                    break;
                case Configuration.Configuration.MissionTypeAudio:
                    await Record();
                    return;
                default:
                    // Any id not matched above is treated as trivia, so Mission must be a
                    // MissionTrivia here; the cast throws otherwise.
                    await NavigationHolder.Shared.MisionsNavigation.PushAsync(new MissionTriviaPage((MissionTrivia)Mission));
                    return;
            }

            // No file when the user leaves the camera or the picker without one.
            if (file != null)
            {
                await Upload(file);
            }
        }

        /// <summary>
        /// The first tap starts recording; the second stops it and shows the recording for review,
        /// from where it is sent.
        /// </summary>
        private async Task Record()
        {
            if (!IsRecording)
            {
                // A fresh recorder is made for each recording, and the review page receives this
                // same instance.
                recorder = new AudioRecorderService();
                await recorder.StartRecording();
                // The start time is taken after StartRecording completes, so the measured length
                // excludes the start-up wait.
                recordingStart = DateTime.Now;
                IsRecording = true;
                return;
            }

            await recorder.StopRecording();
            IsRecording = false;

            var page = new MissionAudioReviewPage();
            page.ViewModel.Mission = Mission;
            page.ViewModel.AudioRecorder = recorder;
            // Wall-clock seconds between the taps. For example, 83.4 s formats as "01:23". Because
            // "mm" is the minutes component only, 3725 s shows as "02:05".
            page.ViewModel.TotalTimeRecorded = (DateTime.Now - recordingStart).TotalSeconds;
            page.ViewModel.TimeLabelText = TimeSpan.FromSeconds(page.ViewModel.TotalTimeRecorded).ToString(@"mm\:ss");
            await NavigationHolder.Shared.MisionsNavigation.PushAsync(page);
        }

        private async Task Upload(FileResult file)
        {
            IsBusy = true;
            APIClient.Response response;
            // The stream is disposed when Send returns, so the request has to finish reading it
            // inside this block.
            using (var stream = await file.OpenReadAsync())
            {
                response = await new InsertMissionRQ
                {
                    IdUserFNET = CustomerProfile.Instance.Id.ToString(),
                    CardUserFNET = CustomerProfile.Instance.Card,
                    DocumentUserFNET = CustomerProfile.Instance.Username,
                    CategoryCardFNET = CustomerProfile.Instance.Category,
                    UserName = CustomerProfile.Instance.Username,
                    IdMission = Mission.Id,
                    FileStream = stream,
                    FileName = file.FileName,
                    FileMediaType = file.ContentType
                }.Send();
            }
            // Cleared before the result is checked, so the button works again after both a failure
            // and a success.
            IsBusy = false;

            if (!response.Success)
            {
                ShowToastModal("Evidencia no registrada", response.Message, ToastModal.Type.ERROR);
                return;
            }

            (Mission.Participated ??= new ParticipatedMission()).RegistrationDate = DateTime.Now;
            // Participated is created if missing, and its date is set on the local mission before
            // the complete page shows it.
            var page = new MissionCompletePage();
            page.ViewModel.Mission = Mission;
            await NavigationHolder.Shared.MisionsNavigation.PushAsync(page);
        }
    }
}
