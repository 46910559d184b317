/*
 * Code-behind for a Xamarin.Forms view whose content is declared entirely in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.DirectPrizes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEmailTemplate : ContentView
    {
        public CertificateEmailTemplate ()
        {
            // Builds the children declared in XAML; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
