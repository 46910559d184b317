/*
 * Builds the monthly goal screen: creates its view model and a medium slide-from-bottom page
 * transition, loads the XAML, binds it to the view model, and sets up the shared header's back
 * button and titles.
 */
using ElsaZa.Common;
using ElsaZa.Controls;
using ElsaZa.Models.Goals;
using ElsaZa.ViewModels.Goals;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Goals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MonthlyGoalPage : ContentPage, FormsControls.Base.IAnimationPage
    {
        #region Attributes

        public MonthlyGoalViewModel ViewModel { get; }

        #endregion

        #region Contructors

        public MonthlyGoalPage()
        {
            ViewModel = new MonthlyGoalViewModel();
            // PageAnimation is get-only, so it can only be assigned here in the constructor.
            this.PageAnimation = new FormsControls.Base.SlidePageAnimation
            {
                Duration = FormsControls.Base.AnimationDuration.Medium,
                Subtype = FormsControls.Base.AnimationSubtype.FromBottom
            };

            InitializeComponent();
            this.BindingContext = ViewModel;
            // baseLayout is created by InitializeComponent, so these header settings must come
            // after it or they would hit a null field.
            baseLayout.BackNavigation = NavigationHolder.Shared.GoalsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Mis Metas";
            baseLayout.Title = "Meta Mensual";
        }

        #endregion

        #region IAnimationPage implementation

        public FormsControls.Base.IPageAnimation PageAnimation { get; }

        public void OnAnimationFinished(bool isPopAnimation)
        {
            
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
            
        }

        #endregion
    }
}
