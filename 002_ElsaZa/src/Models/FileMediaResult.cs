/*
 * Carries a picked media file with its full path, width and height.
 */
using Xamarin.Essentials;

namespace ElsaZa.Models
{
    public class FileMediaResult
    {
        public FileResult File { get; set; }
        public string FullPath { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
