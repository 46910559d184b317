/*
 * Content view with no code of its own; its layout comes from its XAML via InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Templates.Modal
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RPSuccessTemplate : ContentView
	{
        public RPSuccessTemplate()
        {
            InitializeComponent();
        }
    }
}
