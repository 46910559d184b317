using ElsaZa.ViewModels.PrizeCatalog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    /// <summary>
    /// A prize of the catalog: its images, points, reviews, the wish-list button and the button
    /// that adds it to the cart (or opens its own redemption page). Set ViewModel.Prize before
    /// pushing it on the Benefits stack.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrizeDetailPage : ContentPage
    {
        public PrizeDetailViewModel ViewModel { get; } = new PrizeDetailViewModel();

        public PrizeDetailPage()
        {
            InitializeComponent();
            BenefitsStack.SetUp(baseLayout, ViewModel, "Premios", "Detalle del Premio");
            BindingContext = ViewModel;
        }
    }
}
