/*
 * Code-behind that only loads the view's compiled XAML layout in its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Templates.Entry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextBoxView : ContentView
    {
        public TextBoxView()
        {
            InitializeComponent();
        }
    }
}
