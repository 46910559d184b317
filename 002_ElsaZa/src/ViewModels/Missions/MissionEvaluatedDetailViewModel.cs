using APIClient.Models;
using ElsaZa.Common;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Missions
{
    /// <summary>
    /// A mission already sent (in review or evaluated): its status, dates and points. Questions
    /// about the review go to the contact page.
    /// </summary>
    public class MissionEvaluatedDetailViewModel : BaseViewModel
    {
        private Mission mission;

        public Mission Mission
        {
            get => mission;
            set => SetProperty(ref mission, value);
        }

        public Command GoToContactUSCommand { get; }

        public MissionEvaluatedDetailViewModel()
        {
            GoToContactUSCommand = new Command(async () =>
                await NavigationHolder.Shared.MisionsNavigation.PushAsync((Page)System.Activator.CreateInstance(System.Type.GetType("ElsaZa.Views.MyAccount.ContactPage")), true));
        }
    }
}
