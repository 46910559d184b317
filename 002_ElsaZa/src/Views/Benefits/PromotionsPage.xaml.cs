using ElsaZa.Common;
using ElsaZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Benefits
{
    /// <summary>
    /// Every promotion of the customer, on the Benefits tab (the home shows the first ones).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionsPage : ContentPage
    {
        public BenefitsViewModel ViewModel { get; }

        public PromotionsPage()
        {
            this.ViewModel = BenefitsViewModel.Shared;
            InitializeComponent();
            this.BindingContext = this.ViewModel;
            this.baseLayout.BackNavigation = NavigationHolder.Shared.BenefitsNavigation;
            this.baseLayout.ShowBackButton = true;
            this.baseLayout.BackButtonTitle = "Beneficios";
            this.baseLayout.Title = "Promociones";
        }
    }
}
