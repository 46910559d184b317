/*
 * A compiled-XAML page that builds its UI first, then creates its own filter view model and binds
 * to it.
 */
using ElsaZa.ViewModels.Missions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Missions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionsInReviewFilterPage : ContentPage
    {
        public MissionsInReviewFilterViewModel ViewModel { get; }

        public MissionsInReviewFilterPage()
        {
            InitializeComponent();

            this.ViewModel = new MissionsInReviewFilterViewModel();
            // XAML bindings resolve against this instance, the same one the ViewModel property
            // exposes.
            this.BindingContext = ViewModel;
        }
    }
}
