/*
 * Drives playback review of a recorded mission audio and its upload. A one-second timer moves the
 * slider and the mm:ss label by measuring wall-clock time since dateTimeStart, not by reading a
 * position from the player. Pausing and resuming therefore work by shifting that start time back.
 * The first Play loads the file path from AudioRecorder and starts from zero, and later Play calls
 * resume. Send uploads the recording's stream along with profile data, and on success marks the
 * mission as participated and opens the completion page.
 */
#nullable enable
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Timers;

using Plugin.AudioRecorder;

using Xamarin.Forms;

using APIClient;
using APIClient.Models;
using APIClient.Misiones;
using APIClient.Misiones.Request;

using ElsaZa.Models;
using ElsaZa.Models.Profile;
using ElsaZa.Views.Missions;
using ElsaZa.Views;
using ElsaZa.Common;
using ElsaZa.Views.Templates.Modal;

namespace ElsaZa.ViewModels.Missions
{
    public class MissionAudioReviewViewModel : BaseViewModel
    {
        #region Properties
        private Mission mission;
        public Mission Mission
        {
            get => mission;
            set
            {
                SetProperty<Mission>(ref mission, value);
            }
        }
        private string timeLabelText;
        public string TimeLabelText
        {
            get => timeLabelText;
            set
            {
                SetProperty(ref timeLabelText, value);
            }
        }

        private string currentTime;
        public string CurrentTime
        {
            get => currentTime;
            set
            {
                SetProperty(ref currentTime, value);
            }
        }

        private bool showPlayButton;
        public bool ShowPlayButton
        {
            get => showPlayButton;
            set
            {
                SetProperty<bool>(ref showPlayButton, value);
            }
        }

        /// <summary>
        /// True until the first successful Play; it chooses between loading the file and resuming
        /// the already loaded player.
        /// </summary>
        public bool FirstTime { get; set; }
        public Slider SliderTime { get; set; }
        /// <summary>
        /// Assigned from outside and left unset by the constructor, so it must be set before Play
        /// or Send runs.
        /// </summary>
        public AudioRecorderService AudioRecorder { get; set; }

        /// <summary>
        /// dateTimeStart is the moment playback would have begun had it never paused, and
        /// timeRecorded is the elapsed time last shown; TotalTimeRecorded becomes the slider
        /// maximum on the first Play.
        /// </summary>
        private DateTime dateTimeStart;
        private TimeSpan timeRecorded;
        public double TotalTimeRecorded { get; set; }

        #endregion

        #region Timer
        private readonly System.Timers.Timer timer;
        #endregion

        #region Sound
        private readonly AudioPlayer player;
        #endregion

        public Command PlayCommand { get; }
        public Command PauseCommand { get; }
        public Command SendCommand { get; }
        public Command BackCommand { get; }

        public MissionAudioReviewViewModel(Slider sliderTime)
        {
            PlayCommand = new Command(Play);
            PauseCommand = new Command(Pause);
            SendCommand = new Command(Send);

            BackCommand = new Command(() => NavigationHolder.Shared.MisionsNavigation.PopAsync());

            FirstTime = true;
            ShowPlayButton = true;

            player = new AudioPlayer();
            player.FinishedPlaying += PlayerFinishedPlaying;

            // Ticks every 1000 ms; it is started and stopped together with the player, not here.
            timer = new System.Timers.Timer(1000);
            timer.Elapsed += TimerElapsed;

            SliderTime = sliderTime;
            // Starting the clock now makes the UpdateSlider call below show about zero and "00:00"
            // before anything plays.
            dateTimeStart = DateTime.Now;

            UpdateSlider();
        }

        private void UpdateSlider()
        {
            // Elapsed time comes from the clock, not the player; the label uses the Minutes and
            // Seconds components, so 75 seconds shows as "01:15".
            timeRecorded = (DateTime.Now - dateTimeStart);
            SliderTime.Value = timeRecorded.TotalSeconds;
            CurrentTime = String.Format("{0:00}:{1:00}", timeRecorded.Minutes, timeRecorded.Seconds);
        }

        private async void Play()
        {
            // When the path is null, an alert is shown and FirstTime stays true, so the next press
            // tries to load the file again.
            if (FirstTime)
            {
                string fileName = AudioRecorder.GetAudioFilePath();

                if (fileName != null)
                {
                    // The maximum is set before playback starts so the slider range matches the
                    // recorded length.
                    SliderTime.Maximum = TotalTimeRecorded;
                    dateTimeStart = DateTime.Now;
                    ShowPlayButton = false;
                    FirstTime = false;
                    timer.Start();
                    player.Play(fileName);
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Ocurrió un error", "No se pudo cargar el audio, intenta nuevamente", "OK");
                }
            }
            else
            {
                // Moving the start back by the elapsed time keeps the count continuous: paused at
                // 12 s, the start becomes now minus 12 s, so the next tick shows about 13 s.
                dateTimeStart = DateTime.Now.AddSeconds(-timeRecorded.TotalSeconds);
                ShowPlayButton = false;
                timer.Start();
                player.Play();
            }
        }

        private void Pause()
        {
            ShowPlayButton = true;
            timer.Stop();
            player.Pause();
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread, so slider and label updates are marshalled to
            // the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                UpdateSlider();
            });
        }

        private void PlayerFinishedPlaying(object sender, EventArgs e)
        {
            timer.Stop();
            ShowPlayButton = true;
            // Resetting the start to now makes UpdateSlider return the slider and label to zero;
            // FirstTime stays false, so the next Play takes the resume branch with near-zero
            // elapsed time.
            dateTimeStart = DateTime.Now;
            UpdateSlider();
        }

        private async void Send()
        {
            // IsBusy is cleared as soon as the request returns, before the result is checked.
            IsBusy = true;
            // The file name sent is the last '/'-separated segment of the recorder's path, so
            // "a/b/c.mp3" gives "c.mp3"; the media type is fixed whatever the file is.
            var response = await new InsertMissionRQ()
            {
                IdUserFNET = CustomerProfile.Instance.Id.ToString(),
                CardUserFNET = CustomerProfile.Instance.Card,
                DocumentUserFNET = CustomerProfile.Instance.Username,
                CategoryCardFNET = CustomerProfile.Instance.Category,
                UserName = CustomerProfile.Instance.Username,
                IdMission = Mission.Id,
                FileStream = AudioRecorder.GetAudioFileStream(),
                FileName = AudioRecorder.FilePath.Split('/').Last(),
                FileMediaType = "audio/mpeg"
            }.Send();
            IsBusy = false;

            if (response.Success)
            {
                // On success the mission gets a ParticipatedMission if it had none, and its
                // registration date is set to now, so the completion page receives it already
                // marked as taken part in.
                MissionCompletePage page = new MissionCompletePage();
                (mission.Participated ??= new ParticipatedMission()).RegistrationDate = DateTime.Now;
                page.ViewModel.Mission = mission;
                await NavigationHolder.Shared.MisionsNavigation.PushAsync(page);
            } else
            {
                // On failure the user stays on this page with the server's message and can send
                // again.
                ShowToastModal("Audio no registrado", response.Message, ToastModal.Type.ERROR);
            }
        }
    }
}
#nullable disable
