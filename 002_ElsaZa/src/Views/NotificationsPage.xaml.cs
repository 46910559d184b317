using ElsaZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views
{
    /// <summary>
    /// The customer's messages, new and read, shown over the tabs (the bell opens it modally; the
    /// back button closes it).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        public NotificationsViewModel ViewModel { get; }

        public NotificationsPage()
        {
            this.ViewModel = new NotificationsViewModel();
            InitializeComponent();
            this.BindingContext = this.ViewModel;
            this.ViewModel.BaseContainer = this.baseLayout.main;
            this.baseLayout.ShowBackButton = true;
            this.baseLayout.BackButtonTitle = "Regresar";
            this.baseLayout.Title = "Notificaciones";
            this.baseLayout.ShowNotificationButton = false;
        }
    }
}
