using Xamarin.Forms;

namespace ElsaZa.Models
{
    /// <summary>
    /// A photo taken with the camera, kept in memory: its bytes (null when no photo was taken),
    /// its file name and the image that shows it.
    /// </summary>
    public class StreamMediaResult
    {
        public byte[] Data { get; set; }
        public string FileName { get; set; }
        public ImageSource Source { get; set; }
    }
}
