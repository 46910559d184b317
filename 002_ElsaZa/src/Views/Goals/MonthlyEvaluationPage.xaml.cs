/*
 * Xamarin.Forms page for the monthly goal evaluation: it builds its own view model as binding
 * context, slides in from the bottom, and sets up the shared layout's back button to return to the
 * goals navigation.
 */
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.ViewModels.Goals;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Goals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MonthlyEvaluationPage : ContentPage, IAnimationPage
    {
        public MonthlyEvaluationViewModel ViewModel { get; }
        public MonthlyEvaluationPage()
        {
            ViewModel = new MonthlyEvaluationViewModel();

            // Get-only property, so it can only be assigned here in the constructor.
            PageAnimation = new SlidePageAnimation { Duration = AnimationDuration.Medium, Subtype = AnimationSubtype.FromBottom };

            // Creates the XAML-named baseLayout, so the configuration below must follow this call.
            this.InitializeComponent();

            BindingContext = ViewModel;
            baseLayout.BackNavigation = NavigationHolder.Shared.GoalsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Mis Metas";
            baseLayout.Title = "Evaluación Mensual";

        }
        #region IAnimationPage
        public IPageAnimation PageAnimation { get; }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }
        #endregion
    }
}
