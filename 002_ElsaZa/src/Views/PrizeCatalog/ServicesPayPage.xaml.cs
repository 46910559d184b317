/*
 * Sets up the services-payment prize page; SetUp runs after InitializeComponent, which creates the
 * baseLayout it fills.
 */
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicesPayPage
    {
        public ServicesPayPage()
        {
            InitializeComponent();
            BenefitsStack.SetUp(baseLayout, ViewModel, "Premio", "Pago de Servicios");
        }
    }
}
