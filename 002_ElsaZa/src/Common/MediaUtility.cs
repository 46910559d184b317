using System.IO;
using System.Threading.Tasks;
using ElsaZa.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElsaZa.Common
{
    /// <summary>
    /// The camera: takes a photo and keeps it in memory for the pages that show and send it.
    /// </summary>
    public class MediaUtility
    {
        public static MediaUtility Shared { get; } = new MediaUtility();

        private MediaUtility() { }

        /// <summary>
        /// Takes a photo with the camera; null when none was taken.
        /// </summary>
        public async Task<StreamMediaResult> TakePhoto2()
        {
            var photo = await MediaPicker.CapturePhotoAsync();
            if (photo == null)
            {
                return null;
            }

            using (var stream = await photo.OpenReadAsync())
            using (var memory = new MemoryStream())
            {
                await stream.CopyToAsync(memory);
                var data = memory.ToArray();
                return new StreamMediaResult
                {
                    Data = data,
                    FileName = photo.FileName,
                    Source = ImageSource.FromStream(() => new MemoryStream(data))
                };
            }
        }
    }
}
