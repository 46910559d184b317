using ElsaZa.Common;
using ElsaZa.Models.Profile;
using ElsaZa.ViewModels.Benefits;
using ElsaZa.Views.UserInfo.Benefits;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Benefits
{
    /// <summary>
    /// The benefits of the customer's level: the level view of the customer's category.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LevelBenefitPage : ContentPage
    {
        public LevelBenefitViewModel ViewModel { get; }

        public LevelBenefitPage()
        {
            ViewModel = new LevelBenefitViewModel();
            InitializeComponent();
            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;

            baseLayout.BackNavigation = NavigationHolder.Shared.MyAccountNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Mi Cuenta";
            baseLayout.Title = "Beneficios de mi Nivel";

            levelContent.Content = LevelView(CustomerProfile.Instance.Category);
        }

        /// <summary>
        /// The view of the level a category stands for; none for a category that is no level.
        /// </summary>
        private static View LevelView(string category)
        {
            var config = Configuration.Configuration.Instance;
            if (category == config.ActiveCategoryId.ToString()) return new ActiveLevel();
            if (category == config.DynamicCategoryId.ToString()) return new DynamicLevel();
            if (category == config.ExpertCategoryId.ToString()) return new ExpertLevel();
            if (category == config.ProfessionalCategoryId.ToString()) return new ProfessionalLevel();
            return null;
        }
    }
}
