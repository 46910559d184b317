/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.UserInfo.Benefits
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DynamicLevel : ContentView
    {
        public DynamicLevel()
        {
            // Builds the child views declared in the XAML; they do not exist before this call.
            InitializeComponent();
        }
    }
}
