using APIClient.Models;
using ElsaZa.Common;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Missions
{
    /// <summary>
    /// The mission whose evidence was just sent; Done goes back to the missions page.
    /// </summary>
    public class MissionCompleteViewModel : BaseViewModel
    {
        private Mission mission;

        public Mission Mission
        {
            get => mission;
            set => SetProperty(ref mission, value);
        }

        public Command DoneCommand { get; }

        public MissionCompleteViewModel()
        {
            DoneCommand = new Command(async () => await NavigationHolder.Shared.MisionsNavigation.PopToRootAsync());
        }
    }
}
