using ElsaZa.Common;
using ElsaZa.ViewModels.Missions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Missions
{
    /// <summary>
    /// An active mission: what it asks and the button that does it. The opener sets
    /// ViewModel.Mission.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionDetailPage : ContentPage
    {
        public MissionDetailViewModel ViewModel { get; }

        public MissionDetailPage()
        {
            InitializeComponent();
            ViewModel = new MissionDetailViewModel();
            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.BackNavigation = NavigationHolder.Shared.MisionsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Misiones";
            baseLayout.Title = "Misión";
        }
    }
}
