/*
 * Shows the frequently asked questions through the shared QuestionsViewModel, so every instance of
 * this page binds the same view model and the same list.
 */
using ElsaZa.Common;
using ElsaZa.ViewModels.MyAccount;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.MyAccount
{
    /// <summary>
    /// The frequently asked questions, read again each time the page is opened.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionsPage : ContentPage
    {
        public QuestionsViewModel ViewModel { get; }

        public QuestionsPage()
        {
            // The shared instance keeps its list between visits; the GetQuestions call at the end
            // of the constructor loads it again.
            this.ViewModel = QuestionsViewModel.Shared;
            InitializeComponent();
            this.BindingContext = this.ViewModel;
            // Each new page points the shared view model's toasts at its own layout, so toasts go
            // to the page built last.
            this.ViewModel.BaseContainer = this.baseLayout.main;
            this.baseLayout.BackNavigation = NavigationHolder.Shared.MyAccountNavigation;
            this.baseLayout.ShowBackButton = true;
            this.baseLayout.BackButtonTitle = "Mi Cuenta";
            this.baseLayout.Title = "Preguntas Frecuentes";
            this.ViewModel.GetQuestions();
        }
    }
}
