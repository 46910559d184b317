/*
 * Builds the account-deletion confirmation page: the constructor creates the view model, makes it
 * the binding context and configures the shared base layout's header and back navigation. InitForm
 * then waits for the view model to load its questions and adds one bordered editor for each
 * question with a matching entry type. Each editor is bound by list position to that question's
 * entry value.
 */
using System;
using System.Linq;
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.Controls;
using ElsaZa.ViewModels.MyAccount;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.MyAccount
{
    public partial class ConfirmDeleteAccountPage : ContentPage, IAnimationPage
    {
        public ConfirmDeleteAccountViewModel ViewModel { get; }
        public IPageAnimation PageAnimation { get; } = new FadePageAnimation
        {
            Duration = AnimationDuration.Long,
            Subtype = AnimationSubtype.FromLeft
        };

        public ConfirmDeleteAccountPage()
        {
            InitializeComponent();
            ViewModel = new ConfirmDeleteAccountViewModel();
            BindingContext = ViewModel;
            // Hands the layout's main container to the view model.
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.BackNavigation = NavigationHolder.Shared.MyAccountNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Regresar";
            baseLayout.Title = "Baja de Cuenta";
            baseLayout.ShowCartButton = false;
            baseLayout.ShowNotificationButton = false;
            // InitForm is not awaited, so the constructor returns before questions load and the
            // editors appear afterwards.
            InitForm();
        }

        public async void InitForm()
        {
            await ViewModel.SearchPolls();
            short counter = 0;
            // The casts below assume both resource keys exist and hold Color values.
            Application.Current.Resources.TryGetValue("Gray2", out var color);
            Application.Current.Resources.TryGetValue("Gray3", out var colorGray);

            foreach(var item in ViewModel.Questions)
            {
                // Matching is by runtime type name, and questions with any other entry type get no
                // editor.
                if (item.Entry.GetType().ToString().Contains("BaseEntry"))
                {
                    var entry = new StandardEditor
                    {
                        BorderColor = (Color)color,                        
                        HeightRequest = 200,
                        BackgroundColor = Color.Transparent,
                        Placeholder = item.Entry.Label,
                        PlaceholderColor = (Color)colorGray,
                        BorderThickness = 1,
                        CornerRadius = 8,
                        TextColor = (Color)color,
                        Margin = new Thickness(0, 10)
                    };

                    // The path uses the question's position, so the third question binds to
                    // Questions[2].Entry.Value.
                    entry.SetBinding(Editor.TextProperty, $"Questions[{counter}].Entry.Value");
                    content.Children.Add(entry);
                }
                
                // Counting every question, skipped ones included, keeps binding indexes aligned
                // with Questions.
                counter ++;
            }
        }

        /// <summary>
        /// Both animation callbacks are left empty.
        /// </summary>
        public void OnAnimationStarted(bool isPopAnimation) { }

        public void OnAnimationFinished(bool isPopAnimation) { }
    }
}
