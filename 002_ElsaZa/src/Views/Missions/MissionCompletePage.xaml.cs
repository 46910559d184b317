using ElsaZa.ViewModels.Missions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Missions
{
    /// <summary>
    /// Ends a mission whose evidence was sent. The opener sets ViewModel.Mission.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionCompletePage : ContentPage
    {
        public MissionCompleteViewModel ViewModel { get; }

        public MissionCompletePage()
        {
            InitializeComponent();
            ViewModel = new MissionCompleteViewModel();
            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.Title = "Misión";
        }
    }
}
