using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.UserInfo.Benefits {
    [XamlFilePath("Views/UserInfo/Benefits/ExpertLevel.xaml")]
    public partial class ExpertLevel : ContentView {
        public ExpertLevel() {
            // Builds the fixed XAML layout; no content here is data-bound.
            InitializeComponent();
        }
    }
}
