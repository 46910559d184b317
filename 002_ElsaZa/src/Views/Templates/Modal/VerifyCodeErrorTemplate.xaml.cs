/*
 * Code-behind for a content view compiled from XAML, with no logic beyond loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ElsaZa.Views.Templates.Modal
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class VerifyCodeErrorTemplate : ContentView
    {
        public VerifyCodeErrorTemplate()
        {
            // Builds the elements declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
