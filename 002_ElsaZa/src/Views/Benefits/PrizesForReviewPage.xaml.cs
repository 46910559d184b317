using ElsaZa.Common;
using ElsaZa.ViewModels.Benefits;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Benefits
{
    /// <summary>
    /// The redeemed prizes still waiting for the customer's review, each with its way to the
    /// review.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrizesForReviewPage : ContentPage
    {
        public PrizesForReviewViewModel ViewModel { get; }

        public PrizesForReviewPage()
        {
            InitializeComponent();
            baseLayout.BackNavigation = NavigationHolder.Shared.BenefitsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Beneficios";
            baseLayout.Title = "Premios por Evaluar";
            ViewModel = new PrizesForReviewViewModel();
            ViewModel.BaseContainer = baseLayout.main;
            BindingContext = ViewModel;
        }
    }
}
