/*
 * Shows account information as HTML in a web view, inside a base layout that has a back button to
 * the account navigation and slides in from the bottom. The privacy subclass sets the title and
 * loads the privacy text through the view model, then passes it to the web view.
 */
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.ViewModels.MyAccount;
using Xamarin.Forms;

namespace ElsaZa.Views.MyAccount
{
    public partial class InfoPage : ContentPage, IAnimationPage
    {
        public InfoViewModel ViewModel { get; set; }
        /// <summary>
        /// Write-only: it forwards the value to the layout's title, so it works only after
        /// InitializeComponent has created baseLayout.
        /// </summary>
        public string BaseTitle
        {
            set {
                baseLayout.Title = value;
            }
        }

        public InfoPage()
        {
            PageAnimation = new SlidePageAnimation
            {
                Duration = AnimationDuration.Medium,
                Subtype = AnimationSubtype.FromBottom
            };

            InitializeComponent();
            ViewModel = new InfoViewModel();
            BindingContext = ViewModel;

            baseLayout.BackNavigation = NavigationHolder.Shared.MyAccountNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Mi Cuenta";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Copies Content once when called, so it must run after the content has loaded; later
        /// changes to Content do not reach the web view.
        /// </summary>
        public void Init()
        {
            browser.Source = new HtmlWebViewSource
            {
                Html = ViewModel.Content
            };
        }

        public IPageAnimation PageAnimation { get; }
        public void OnAnimationStarted(bool isPopAnimation)
        {
            
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }
    }

    public class PrivacyPage : InfoPage
    {

        /// <summary>
        /// The base constructor runs first, so baseLayout already exists when BaseTitle is set.
        /// </summary>
        public PrivacyPage() : base()
        {
            BaseTitle = "Aviso de Privacidad";
            GetInfo();
        }

        /// <summary>
        /// Constructors cannot await, so this runs in the background: the constructor returns at
        /// once and the web view stays empty until GetPrivacy finishes and Init runs.
        /// </summary>
        async void GetInfo()
        {
            await ViewModel.GetPrivacy();
            Init();
        }

    }
}
