/*
 * Shows the code step with a view model the caller supplies, so one page serves both registration
 * and password recovery; it slides in from the bottom.
 */
using ElsaZa.ViewModels.Login;
using FormsControls.Base;
using Xamarin.Forms;

namespace ElsaZa.Views.Login
{
    /// <summary>
    /// The code page of registration and of password recovery: the e-mailed code in CodeFormView.
    /// </summary>
    public partial class VerifyCodePage : ContentPage, IAnimationPage
    {
        public VerifyCodeViewModel ViewModel { get; }
        public IPageAnimation PageAnimation { get; }

        /// <summary>
        /// The caller builds the view model and so decides the flow; the page only ties it to its
        /// layout.
        /// </summary>
        public VerifyCodePage(VerifyCodeViewModel viewModel)
        {
            ViewModel = viewModel;
            PageAnimation = new SlidePageAnimation { Duration = AnimationDuration.Medium, Subtype = AnimationSubtype.FromBottom };
            InitializeComponent();
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.title.Text = "Código de Verificación";
            BindingContext = ViewModel;
        }

        /// <summary>
        /// IAnimationPage requires both callbacks; here they do nothing.
        /// </summary>
        public void OnAnimationStarted(bool isPopAnimation) { }
        public void OnAnimationFinished(bool isPopAnimation) { }
    }
}
