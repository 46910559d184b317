/*
 * A Xamarin.Forms view whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.UserInfo.Benefits
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveLevel : ContentView
    {
        public ActiveLevel()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
