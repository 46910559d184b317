using ElsaZa.Common;
using ElsaZa.ViewModels;
using Xamarin.Forms;

namespace ElsaZa.Views.PrizeCatalog
{
    /// <summary>
    /// The header of a page pushed on the Benefits tab's stack: back to the previous page, the
    /// page's title, and the layout that takes the view model's toasts.
    /// </summary>
    public static class BenefitsStack
    {
        public static void SetUp(BaseLayout layout, BaseViewModel viewModel, string backTitle, string title)
        {
            layout.BackNavigation = NavigationHolder.Shared.BenefitsNavigation;
            layout.ShowBackButton = true;
            layout.BackButtonTitle = backTitle;
            layout.Title = title;
            viewModel.BaseContainer = layout.main;
        }
    }

    /// <summary>
    /// Base of the pages that redeem a prize of their own kind (gift card, recharge, service
    /// payment), opened from the prize's detail with ViewModel.Prize set before the push.
    /// </summary>
    public class RedeemPrizePage<T> : ContentPage where T : BaseViewModel, new()
    {
        public T ViewModel { get; } = new T();

        /// <summary>
        /// The prize is set after the page is built, so the bindings start once it shows.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            BindingContext = ViewModel;
        }
    }
}
