using ElsaZa.Models;
using ElsaZa.ViewModels.PrizeCatalog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    /// <summary>
    /// Told by AddToCartPage when a cart line changed or was removed.
    /// </summary>
    public interface UpdatePrizeCartProtocol
    {
        void UpdateCart();
    }

    /// <summary>
    /// The cart: its lines (tap one to change its quantity or remove it) and the button that goes
    /// on to the exchange.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartPage : ContentPage
    {
        public CartViewModel ViewModel { get; } = new CartViewModel();

        public CartPage()
        {
            InitializeComponent();
            BenefitsStack.SetUp(baseLayout, ViewModel, "Regresar", "Mi Carrito");
            baseLayout.ShowCartButton = false;
            BindingContext = ViewModel;
        }

        /// <summary>
        /// Shows the message the cart line's page left ("Producto Actualizado", "Producto
        /// Eliminado") once it has closed.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!MessageStack.Shared.IsEmpty())
            {
                ViewModel.ShowBlackModal(MessageStack.Shared.Pop());
            }
        }
    }
}
