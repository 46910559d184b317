/*
 * Xamarin.Forms content view whose constructor only builds its XAML-declared layout.
 */
using Xamarin.Forms;

namespace ElsaZa.Views.UserInfo.Benefits {
    public partial class ProfessionalLevel : ContentView {
        public ProfessionalLevel() {
            // Must run first so the XAML-declared elements exist before use.
            InitializeComponent();
        }
    }
}
