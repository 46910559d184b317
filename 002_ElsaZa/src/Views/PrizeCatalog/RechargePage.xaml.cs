/*
 * Sets up the phone-recharge prize page by handing baseLayout and ViewModel to BenefitsStack.SetUp
 * with its two titles.
 */
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RechargePage
    {
        public RechargePage()
        {
            InitializeComponent();
            BenefitsStack.SetUp(baseLayout, ViewModel, "Premio", "Recarga Telefónica");
        }
    }
}
