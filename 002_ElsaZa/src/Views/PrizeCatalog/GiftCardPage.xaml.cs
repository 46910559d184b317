/*
 * Gives the gift card page the Benefits stack header, with Premio as the back title.
 */
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GiftCardPage
    {
        public GiftCardPage()
        {
            InitializeComponent();
            BenefitsStack.SetUp(baseLayout, ViewModel, "Premio", "Tarjeta de Regalo");
        }
    }
}
