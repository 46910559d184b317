using ElsaZa.Common;
using ElsaZa.ViewModels.DirectPrizes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.DirectPrizes
{
    /// <summary>
    /// The direct prizes the customer can claim (opened from the Benefits home); a tap opens the
    /// prize's detail.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectPrizeListPage : ContentPage
    {
        public DirectPrizeListViewModel ViewModel { get; }

        public DirectPrizeListPage()
        {
            ViewModel = DirectPrizeListViewModel.Shared;
            ViewModel.Init();
            InitializeComponent();
            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.BackNavigation = NavigationHolder.Shared.BenefitsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Beneficios";
            baseLayout.Title = "Premios Directos";
        }
    }
}
