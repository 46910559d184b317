// Stand-in for the members of the Xamarin.Essentials package that the app calls (the phone's
// network, launcher, main thread and camera). The served package throws on every one of them off a
// phone, so the app references this one instead: the network is always there, opened links are
// only recorded, main-thread work goes through Xamarin.Forms, the camera takes a small picture or
// video and the file picker picks a small document.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// What the device's network reaches.
    /// </summary>
    public enum NetworkAccess
    {
        None,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public static class Launcher
    {
        /// <summary>
        /// The last URI handed to OpenAsync (there is no other app here to open it).
        /// </summary>
        public static string LastOpenedUri { get; private set; }

        public static Task OpenAsync(string uri)
        {
            LastOpenedUri = uri;
            return Task.CompletedTask;
        }
    }

    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
        }
    }

    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    public static class MediaPicker
    {
        // An 8x8 red PNG: the picture every capture takes.
        private const string Picture = "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEUlEQVR42mM4IaeBFTEMLQkAiE5Dgbkng6oAAAAASUVORK5CYII=";

        public static bool IsCaptureSupported => true;

        /// <summary>
        /// Takes a picture into a new file in the temp folder.
        /// </summary>
        public static Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null)
        {
            var path = Path.Combine(Path.GetTempPath(), $"IMG_{DateTime.Now:yyyyMMdd_HHmmss_fff}.png");
            File.WriteAllBytes(path, Convert.FromBase64String(Picture));
            return Task.FromResult(new FileResult(path, "image/png"));
        }

        /// <summary>
        /// Records a video into a new file in the temp folder: an MP4 file with only its type box.
        /// </summary>
        public static Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null)
        {
            var path = Path.Combine(Path.GetTempPath(), $"VID_{DateTime.Now:yyyyMMdd_HHmmss_fff}.mp4");
            File.WriteAllBytes(path, new byte[] { 0, 0, 0, 16, (byte)'f', (byte)'t', (byte)'y', (byte)'p', (byte)'i', (byte)'s', (byte)'o', (byte)'m', 0, 0, 2, 0 });
            return Task.FromResult(new FileResult(path, "video/mp4"));
        }
    }

    public static class FilePicker
    {
        /// <summary>
        /// The user picks a document: a minimal PDF written to a new file in the temp folder.
        /// </summary>
        public static Task<FileResult> PickAsync()
        {
            var path = Path.Combine(Path.GetTempPath(), $"DOC_{DateTime.Now:yyyyMMdd_HHmmss_fff}.pdf");
            File.WriteAllText(path, "%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n2 0 obj<</Type/Pages/Kids[]/Count 0>>endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n");
            return Task.FromResult(new FileResult(path, "application/pdf"));
        }
    }

    /// <summary>
    /// A file on the device.
    /// </summary>
    public class FileResult
    {
        public FileResult(string fullPath) : this(fullPath, null)
        {
        }

        public FileResult(string fullPath, string contentType)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
            ContentType = contentType;
        }

        public string FullPath { get; }

        public string FileName { get; set; }

        public string ContentType { get; set; }

        public Task<Stream> OpenReadAsync()
        {
            return Task.FromResult<Stream>(File.OpenRead(FullPath));
        }
    }
}
