/*
 * Compiled XAML page code-behind that builds its markup, creates its own filter view model and
 * binds the page to it.
 */
using ElsaZa.ViewModels.Missions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Missions
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MissionsActiveFilterPage : ContentPage
	{
        public MissionsActiveFilterViewModel ViewModel { get; }
		public MissionsActiveFilterPage ()
		{
			InitializeComponent ();
            ViewModel = new MissionsActiveFilterViewModel();
            // Assigned after InitializeComponent, so bindings declared in the XAML resolve against
            // this same instance exposed by ViewModel.
            BindingContext = ViewModel;
		}
	}
}
