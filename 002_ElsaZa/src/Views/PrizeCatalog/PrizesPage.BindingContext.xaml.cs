/*
 * Connects the prizes page to its view model: when a PrizesViewModel becomes the binding context,
 * the page hands itself to it, listens for its property changes and starts its first load.
 */
using System.ComponentModel;
using FormsControls.Base;
using ElsaZa.ViewModels.PrizeCatalog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    public partial class PrizesPage : ContentPage, IAnimationPage
    {
        public PrizesPage()
        {
            InitializeComponent();
            // A binding context set inside InitializeComponent would not raise this handler,
            // because the handler is subscribed only afterwards.
            this.BindingContextChanged += PrizesPage_BindingContextChanged;
        }

        private void PrizesPage_BindingContextChanged(object sender, System.EventArgs e)
        {
            if (this.BindingContext is PrizesViewModel viewModel)
            {
                viewModel.Page = this;
                viewModel.PropertyChanged += ViewModel_PropertyChanged;
                // This runs again on every later switch to a PrizesViewModel context.
                viewModel.Load(isFirstLoad: true, isRefresh: false);
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }
    }
}
