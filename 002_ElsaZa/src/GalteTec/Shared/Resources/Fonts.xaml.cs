/*
 * Code-behind for a XAML resource dictionary that the constructor fills from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalteTec.Shared.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fonts : ResourceDictionary
    {
        public Fonts()
        {
            // Loads the entries declared in the paired XAML; skipping it leaves the dictionary
            // empty.
            InitializeComponent();
        }
    }
}
