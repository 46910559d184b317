/*
 * A TabbedPage subclass whose constructor adds no settings of its own.
 */
using Xamarin.Forms;

namespace ElsaZa.Controls
{
    public class DevelTabbedPage : TabbedPage
    {
        public DevelTabbedPage()
        {
        }
    }
}
