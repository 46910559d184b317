/*
 * TabbedPage subclass whose empty constructor adds nothing beyond TabbedPage's behavior.
 */
using Xamarin.Forms;

namespace ElsaZa.Controls
{
    public class UFTabbedPage : TabbedPage
    {
        public UFTabbedPage()
        {

        }
    }
}
