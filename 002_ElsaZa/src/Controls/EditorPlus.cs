/*
 * An Editor subclass adding a plain, non-bindable TintColor property; the constructor sets
 * nothing.
 */
using Xamarin.Forms;

namespace ElsaZa.Controls
{
    public class EditorPlus : Editor
    {
        public Color TintColor { get; set; }

        public EditorPlus()
        {

        }
    }
}
