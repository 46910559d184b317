/*
 * Shows one redeemed prize by wrapping it in a PrizesExchangedDetailViewModel and letting
 * BenefitsStack set the layout's back button and title.
 */
using ElsaZa.ViewModels.Benefits;
using WSClient.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Benefits
{
    /// <summary>
    /// A redeemed prize: what was redeemed, when, its delivery and its review.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrizeExchangedDetailPage : ContentPage
    {
        public PrizesExchangedDetailViewModel ViewModel { get; }

        public PrizeExchangedDetailPage(PrizeExchangePrize prize)
        {
            InitializeComponent();
            ViewModel = new PrizesExchangedDetailViewModel(prize);
            // This must run after InitializeComponent, because baseLayout only exists once the
            // XAML has loaded.
            PrizeCatalog.BenefitsStack.SetUp(baseLayout, ViewModel, "Regresar", "Premio Canjeado");
            BindingContext = ViewModel;
        }
    }
}
