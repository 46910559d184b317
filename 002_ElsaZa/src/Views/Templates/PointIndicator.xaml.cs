/*
 * Code-behind for a XAML view, compiled at build time, that only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointIndicator
    {
        public PointIndicator()
        {
            // Builds the elements declared in the paired XAML, so it must run first.
            InitializeComponent();
        }
    }
}
