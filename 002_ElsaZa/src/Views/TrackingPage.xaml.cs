using ElsaZa.ViewModels;
using Xamarin.Forms;

namespace ElsaZa.Views
{
    /// <summary>
    /// The Tracking tab: the days left in the month, the evaluations still to do and the points
    /// exchanged, with the ways to the evaluations and to "Mis Puntos".
    /// </summary>
    public partial class TrackingPage : ContentPage
    {
        public TrackingViewModel ViewModel { get; }

        public TrackingPage()
        {
            InitializeComponent();

            BindingContext = ViewModel = new TrackingViewModel();
            ViewModel.BaseContainer = baseLayout.main;

            baseLayout.Title = "Seguimiento";
        }
    }
}
