using System.Collections.ObjectModel;
using System.Linq;
using ElsaZa.Common;
using ElsaZa.Models;
using ElsaZa.Views.Tracking;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Tracking
{
    /// <summary>
    /// The photos just sent for an evaluation: each opens full size, and the link leads to the
    /// goals, where the evaluation's grade shows.
    /// </summary>
    public class SuccessPhotoViewModel : BaseViewModel
    {
        public ObservableCollection<StreamMediaResult> PhotosSource { get; } = new ObservableCollection<StreamMediaResult>();
        public Command GoToGoalsCommand { get; }

        public SuccessPhotoViewModel()
        {
            GoToGoalsCommand = new Command(async () =>
            {
                await NavigationHolder.Shared.TrackingNavigation.PopToRootAsync();
                var main = (TabbedPage)Application.Current.MainPage;
                var goals = main.Children.FirstOrDefault(it => it.Navigation == NavigationHolder.Shared.GoalsNavigation);
                if (goals != null)
                {
                    main.CurrentPage = goals;
                }
            });
        }

        public async void ShowPhoto(StreamMediaResult photo)
        {
            await NavigationHolder.Shared.TrackingNavigation.PushAsync(new PhotoViewerPage { ImageSource = photo });
        }
    }
}
