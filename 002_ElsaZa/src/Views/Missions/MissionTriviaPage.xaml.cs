/*
 * Shows a trivia mission page. The constructor sets a slide-from-right animation, wraps the
 * mission in a view model, configures the shared base layout's back navigation and titles, and
 * sets the view model as binding context. It then builds one label and radio field per question.
 */
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.Models.Missions;
using ElsaZa.ViewModels.Missions;
using ElsaZa.Views.Templates.Entry;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Missions {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionTriviaPage : ContentPage, IAnimationPage {
        public MissionTriviaPage(MissionTrivia mission) {
            // The get-only PageAnimation can only be assigned here in the constructor.
            PageAnimation = new SlidePageAnimation() {
                Duration = AnimationDuration.Default,
                Subtype = AnimationSubtype.FromRight
            };
            InitializeComponent();
            ViewModel = new MissionTriviaViewModel(mission);
            ViewModel.BaseContainer = baseLayout.main;
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.BackNavigation = NavigationHolder.Shared.MisionsNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Misiones";
            baseLayout.Title = "Trivia";
            BindingContext = ViewModel;
            InitForm();
        }

        public void InitForm() {
            object paragraphBold2;
            // If the style resource is absent, the out value stays null and the label gets a null
            // Style.
            Xamarin.Forms.Application.Current.Resources.TryGetValue("ParagraphBold2", out paragraphBold2);
            var i = 0;
            foreach (var q in ViewModel.Mission.Questions) {
                var r = new RadioFormView() { Field = q.Entry };
                // The index keeps this path aligned with the loop, so the third question binds to
                // Mission.Questions[2].Entry.ShowRequired on the view model.
                r.SetBinding(RadioFormView.ShowMessageProperty, $"Mission.Questions[{i}].Entry.ShowRequired");
                // Each question's label is added just before its radio field.
                options.Children.Add(new Label() { Text = q.Entry.Label, Style = (Style)paragraphBold2 });
                options.Children.Add(r);
                i++;
            }
        }

        public IPageAnimation PageAnimation { get; }
        public MissionTriviaViewModel ViewModel { get; set; }

        public void OnAnimationStarted(bool isPopAnimation) {
        }

        public void OnAnimationFinished(bool isPopAnimation) {
            
        }
    }
}
