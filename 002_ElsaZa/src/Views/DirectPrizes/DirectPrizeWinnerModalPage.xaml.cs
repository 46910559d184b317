using ElsaZa.ViewModels.DirectPrizes;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.DirectPrizes
{
    /// <summary>
    /// Tells the customer the direct prizes they won (those DirectPrizeHolder holds when it opens).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectPrizeWinnerModalPage : ContentPage
    {
        public DirectPrizeWinnerViewModel ViewModel { get; }

        public DirectPrizeWinnerModalPage()
        {
            ViewModel = new DirectPrizeWinnerViewModel();
            InitializeComponent();
            BindingContext = ViewModel;
            On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);
        }
    }
}
