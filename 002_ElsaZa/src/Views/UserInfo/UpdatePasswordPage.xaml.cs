/*
 * A password-change page that creates its view model, binds to it, sets a slide-from-bottom
 * transition and configures a shared layout's back navigation and titles. When the password text
 * changes, it re-checks four rules: an uppercase letter, a non-alphanumeric character, a lowercase
 * letter and at least eight characters. Each rule met shows its icon and switches its label to an
 * underlined bold style.
 */
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.ViewModels.UserInfo;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.UserInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePasswordPage : ContentPage, IAnimationPage
    {
        public UpdatePasswordViewModel ViewModel;
        public IPageAnimation PageAnimation { get; }

        public UpdatePasswordPage()
        {
            ViewModel = new UpdatePasswordViewModel();

            PageAnimation = new SlidePageAnimation
            {
                Duration = AnimationDuration.Middle,
                Subtype = AnimationSubtype.FromBottom
            };

            // This must run before the next lines, because it creates the named elements such as
            // baseLayout that they use.
            InitializeComponent();
            BindingContext = ViewModel;
            ViewModel.BaseContainer = baseLayout.main;

            baseLayout.BackNavigation = NavigationHolder.Shared.MyAccountNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Mi Cuenta";
            baseLayout.Title = "Actualizar Contraseña";
        }

        private void password_TextChanged(object sender, EventArgs e)
        {
            // Styles are looked up by key at run time, so a missing resource key leaves a null
            // style rather than throwing.
            Application.Current.Resources.TryGetValue(key: "ParagraphBold2", out object boldStyle);
            Application.Current.Resources.TryGetValue(key: "Paragraph3", out object normalStyle);

            imageLetter1.IsVisible = password.Text.Any(char.IsUpper);
            letter1.TextDecorations = password.Text.Any(char.IsUpper) ? TextDecorations.Underline : TextDecorations.None;
            letter1.Style = password.Text.Any(char.IsUpper) ? (Style)boldStyle : (Style)normalStyle;

            // Spaces and punctuation both count here, so "abc d" meets the special-character rule.
            imageSpecial1.IsVisible = password.Text.Any(c => !char.IsLetterOrDigit(c));
            special1.TextDecorations = password.Text.Any(c => !char.IsLetterOrDigit(c)) ? TextDecorations.Underline : TextDecorations.None;
            special1.Style = password.Text.Any(c => !char.IsLetterOrDigit(c)) ? (Style)boldStyle : (Style)normalStyle;

            imageLetter2.IsVisible = password.Text.Any(char.IsLower);
            letter2.TextDecorations = password.Text.Any(char.IsLower) ? TextDecorations.Underline : TextDecorations.None;
            letter2.Style = password.Text.Any(char.IsLower) ? (Style)boldStyle : (Style)normalStyle;

            // For example, "Abc!1234" has length 8 and meets the rule, while "Abc!123" does not.
            imageCharacter8.IsVisible = password.Text.Length >= 8;
            character8.TextDecorations = password.Text.Length >= 8 ? TextDecorations.Underline : TextDecorations.None;
            character8.Style = password.Text.Length >= 8 ? (Style)boldStyle : (Style)normalStyle;
        }

        /// <summary>
        /// Left empty, so the page does nothing when a transition starts or ends.
        /// </summary>
        public void OnAnimationFinished(bool isPopAnimation)
        {

        }

        public void OnAnimationStarted(bool isPopAnimation)
        {

        }
    }
}
