/*
 * Builds one direct prize's detail page with a new view model and a header that goes back over the
 * Benefits stack.
 */
using ElsaZa.Common;
using ElsaZa.ViewModels.DirectPrizes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.DirectPrizes
{
    /// <summary>
    /// One direct prize; "OBTENER PREMIO" opens the form its kind needs (e-mail or address).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectPrizesDetailPage : ContentPage
    {
        public DirectPrizeDetailViewModel ViewModel { get; }

        public DirectPrizesDetailPage()
        {
            ViewModel = new DirectPrizeDetailViewModel();
            InitializeComponent();
            BindingContext = ViewModel;
            // main of the base layout receives the view model's toasts.
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.BackNavigation = NavigationHolder.Shared.BenefitsNavigation;
            baseLayout.ShowBackButton = true;
            // The back title names the direct prize list, the page this detail is opened from.
            baseLayout.BackButtonTitle = "Premios Directos";
            baseLayout.Title = "Premio Directo";
        }
    }
}
