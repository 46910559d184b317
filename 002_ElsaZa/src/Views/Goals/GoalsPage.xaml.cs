using ElsaZa.ViewModels.Goals;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Goals
{
    /// <summary>
    /// Root of the Goals tab: the period shown and the four goal pages.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoalsPage : ContentPage
    {
        public GoalsViewModel ViewModel { get; }

        public GoalsPage()
        {
            ViewModel = new GoalsViewModel();
            InitializeComponent();
            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.Title = "Mis Metas";
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.Init();
        }
    }
}
