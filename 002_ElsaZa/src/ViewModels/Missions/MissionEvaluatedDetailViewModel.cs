using APIClient.Models;
using ElsaZa.Common;
using ElsaZa.Views.MyAccount;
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
            // The contact page is My Account's (its back button returns there): that tab is shown
            // and the page pushed on its stack.
            GoToContactUSCommand = new Command(async () =>
            {
                var myAccount = NavigationHolder.Shared.MyAccountNavigation;
                ((TabbedPage)Application.Current.MainPage).CurrentPage = (Page)myAccount.NavigationStack[0].Parent;
                await myAccount.PushAsync(new ContactPage(), true);
            });
        }
    }
}
