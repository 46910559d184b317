/*
 * Code-behind for a Xamarin.Forms ContentView whose content is built from its XAML markup.
 */
using Xamarin.Forms;

namespace ElsaZa.Views.Templates.Modal
{
    public partial class ErrorTemplate : ContentView
    {
        public ErrorTemplate()
        {
            InitializeComponent();
        }
    }
}
