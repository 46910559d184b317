using ElsaZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Missions
{
    /// <summary>
    /// Root of the Missions tab: the new and active missions, and how many are evaluated and in
    /// review, each count leading to its list. The missions are loaded again each time the page
    /// shows.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionsPage : ContentPage
    {
        public MissionsViewModel ViewModel { get; }

        public MissionsPage()
        {
            InitializeComponent();
            ViewModel = MissionsViewModel.Shared;
            BindingContext = ViewModel;
            ViewModel.NewMissionSL = newMissionSL;
            ViewModel.ActiveMissionSL = activeMissionSL;
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.Title = "Misiones";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.RefreshMissions();
        }
    }
}
