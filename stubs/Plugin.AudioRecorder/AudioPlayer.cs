// Stand-in for the Plugin.AudioRecorder package (the phone's speaker), which no registry serves.
// There is no speaker here: playing a WAV file takes as long as the file lasts, silently, and then
// raises FinishedPlaying; Pause keeps the time left for the next Play.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.AudioRecorder
{
    public class AudioPlayer
    {
        private TimeSpan remaining;
        private DateTime playStart;
        private CancellationTokenSource playing;

        public event EventHandler FinishedPlaying;

        /// <summary>
        /// Plays the WAV file from its start.
        /// </summary>
        public void Play(string pathToAudioFile)
        {
            Stop();
            remaining = LengthOf(pathToAudioFile);
            Play();
        }

        /// <summary>
        /// Plays on from where the last Pause left off.
        /// </summary>
        public void Play()
        {
            Stop();
            var cancel = new CancellationTokenSource();
            playing = cancel;
            playStart = DateTime.Now;
            Task.Delay(remaining, cancel.Token).ContinueWith(t =>
            {
                if (!t.IsCanceled)
                {
                    remaining = TimeSpan.Zero;
                    FinishedPlaying?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        public void Pause()
        {
            if (playing != null)
            {
                Stop();
                var left = remaining - (DateTime.Now - playStart);
                remaining = left > TimeSpan.Zero ? left : TimeSpan.Zero;
            }
        }

        private void Stop()
        {
            playing?.Cancel();
            playing = null;
        }

        /// <summary>
        /// The length of a PCM WAV file, from its byte rate and its size.
        /// </summary>
        private static TimeSpan LengthOf(string path)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                reader.BaseStream.Seek(28, SeekOrigin.Begin);
                int byteRate = reader.ReadInt32();
                return TimeSpan.FromSeconds((double)(reader.BaseStream.Length - 44) / byteRate);
            }
        }
    }
}
