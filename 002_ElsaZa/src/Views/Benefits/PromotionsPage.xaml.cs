using ElsaZa.Common;
using ElsaZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Benefits
{
    /// <summary>
    /// Every promotion the customer takes part in (the customer area's GetPromotionsOfTarget, as
    /// the Benefits home loaded it), in full.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionsPage : ContentPage
    {
        public PromotionsPage()
        {
            InitializeComponent();
            baseLayout.BackNavigation = NavigationHolder.Shared.BenefitsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Beneficios";
            baseLayout.Title = "Promociones";
            BindingContext = BenefitsViewModel.Shared;
        }
    }
}
