/*
 * Shows one notification with a new view model and a header with a back button, and hides the
 * notification bell as the list page does.
 */
using ElsaZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views
{
    /// <summary>
    /// One message; the list sets ViewModel.Notification before opening it modally.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationDetailPage : ContentPage
    {
        public NotificationDetailViewModel ViewModel { get; }

        public NotificationDetailPage()
        {
            // The view model starts empty; the list fills ViewModel.Notification after the page is
            // built.
            this.ViewModel = new NotificationDetailViewModel();
            InitializeComponent();
            this.BindingContext = this.ViewModel;
            this.ViewModel.BaseContainer = this.baseLayout.main;
            this.baseLayout.ShowBackButton = true;
            this.baseLayout.BackButtonTitle = "Notificaciones";
            this.baseLayout.Title = "Notificación";
            // With the bell hidden, this page cannot open the notifications list again over
            // itself.
            this.baseLayout.ShowNotificationButton = false;
        }
    }
}
