using System;
using ElsaZa.Common;
using ElsaZa.ViewModels.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Benefits
{
    /// <summary>
    /// The review of a redeemed prize, shown modally on the Benefits stack; set ViewModel.Prize
    /// and listen to its SendSuccess / SendFailed.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReviewPrizePage : ContentPage
    {
        public ReviewPrizeViewModel ViewModel { get; } = new ReviewPrizeViewModel();

        public ReviewPrizePage()
        {
            InitializeComponent();
            ViewModel.BaseContainer = main;
            BindingContext = ViewModel;
        }

        private async void Cancel_Clicked(object sender, EventArgs e)
        {
            await NavigationHolder.Shared.BenefitsNavigation.PopModalAsync();
        }
    }
}
