using ElsaZa.ViewModels.PrizeCatalog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    /// <summary>
    /// The exchange of the cart: the shipping address and references, the e-mail for digital
    /// certificates, and the button that redeems the cart.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExchangePrizePage : ContentPage
    {
        public ExchangePrizeViewModel ViewModel { get; } = new ExchangePrizeViewModel();

        public ExchangePrizePage()
        {
            InitializeComponent();
            BenefitsStack.SetUp(baseLayout, ViewModel, "Carrito", "Canje de Premios");
            baseLayout.ShowCartButton = false;
            BindingContext = ViewModel;
        }
    }
}
