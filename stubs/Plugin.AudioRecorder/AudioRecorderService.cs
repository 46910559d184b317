// Stand-in for the Plugin.AudioRecorder package (the phone's microphone), which no registry serves.
// There is no microphone here: a recording is as long as the time between StartRecording and
// StopRecording, and its file is a real WAV file of that much silence, so that it can be played
// and uploaded like a recording.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.AudioRecorder
{
    public class AudioRecorderService
    {
        private const int SampleRate = 16000;

        private DateTime startTime;
        private TaskCompletionSource<string> recording;
        private string audioFilePath;

        /// <summary>
        /// Where the recording is written; a file in the temp folder when not set.
        /// </summary>
        public string FilePath { get; set; }

        public bool IsRecording { get; private set; }

        /// <summary>
        /// Starts recording. The task it returns holds a task that ends, with the file's path,
        /// when the recording stops.
        /// </summary>
        public Task<Task<string>> StartRecording()
        {
            if (FilePath == null)
            {
                FilePath = Path.Combine(Path.GetTempPath(), "ARS_recording.wav");
            }
            audioFilePath = null;
            recording = new TaskCompletionSource<string>();
            startTime = DateTime.Now;
            IsRecording = true;
            return Task.FromResult(recording.Task);
        }

        /// <summary>
        /// Stops recording and writes the recording's file.
        /// </summary>
        public Task StopRecording(bool continueProcessing = true)
        {
            if (IsRecording)
            {
                IsRecording = false;
                WriteSilence(FilePath, DateTime.Now - startTime);
                audioFilePath = FilePath;
                recording.TrySetResult(audioFilePath);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The file of the last recording; null when nothing was recorded.
        /// </summary>
        public string GetAudioFilePath()
        {
            return audioFilePath;
        }

        /// <summary>
        /// Opens the file of the last recording.
        /// </summary>
        public Stream GetAudioFileStream()
        {
            return new FileStream(audioFilePath, FileMode.Open, FileAccess.Read);
        }

        /// <summary>
        /// Writes a 16-bit mono PCM WAV file of the given length, all samples zero.
        /// </summary>
        private static void WriteSilence(string path, TimeSpan length)
        {
            int dataLength = (int)(length.TotalSeconds * SampleRate) * 2;
            using (var writer = new BinaryWriter(new FileStream(path, FileMode.Create, FileAccess.Write)))
            {
                writer.Write(new[] { 'R', 'I', 'F', 'F' });
                writer.Write(36 + dataLength);
                writer.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(SampleRate);
                writer.Write(SampleRate * 2);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write(new[] { 'd', 'a', 't', 'a' });
                writer.Write(dataLength);
                writer.Write(new byte[dataLength]);
            }
        }
    }
}
