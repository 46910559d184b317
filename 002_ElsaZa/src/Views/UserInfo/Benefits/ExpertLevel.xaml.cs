/*
 * Backs a Xamarin.Forms ContentView whose content comes only from its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.UserInfo.Benefits {
    public partial class ExpertLevel : ContentView {
        public ExpertLevel() {
            // Loads the XAML layout; named elements exist only after this.
            InitializeComponent();
        }
    }
}
