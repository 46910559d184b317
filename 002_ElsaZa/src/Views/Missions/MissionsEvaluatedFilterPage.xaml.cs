/*
 * Builds the page from its compiled XAML, then creates its own view model and binds the page to
 * it.
 */
using ElsaZa.ViewModels.Missions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Missions
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MissionsEvaluatedFilterPage : ContentPage
	{
		public MissionsEvaluatedFilterViewModel ViewModel { get; }

		public MissionsEvaluatedFilterPage()
		{
			InitializeComponent();
			// Each page instance gets a new view model, so filter state is not shared between
			// pages.
			ViewModel = new MissionsEvaluatedFilterViewModel();
			BindingContext = ViewModel;
		}
	}
}
