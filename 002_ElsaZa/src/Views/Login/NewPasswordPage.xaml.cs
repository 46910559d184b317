/*
 * Shows a Xamarin.Forms page for creating a new password, bound to a NewPasswordViewModel and
 * sliding in from the bottom. As the user types, four rules (an uppercase letter, a
 * non-alphanumeric character, a lowercase letter, at least 8 characters) each show an icon, strike
 * through their label and switch it to bold.
 */
using FormsControls.Base;
using ElsaZa.ViewModels.Login;
using System;
using System.Linq;
using Xamarin.Forms;

namespace ElsaZa.Views.Login
{
    public partial class NewPasswordPage : ContentPage, IAnimationPage
    {
        #nullable disable
        public NewPasswordViewModel ViewModel { get; set; }

        public IPageAnimation PageAnimation { get; }

        public NewPasswordPage()
        {
            ViewModel = new NewPasswordViewModel();
            PageAnimation = new SlidePageAnimation { Duration = AnimationDuration.Medium, Subtype = AnimationSubtype.FromBottom };
            InitializeComponent();
            // InitializeComponent creates baseLayout, so this line must come after it.
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.title.Text = "Crear Contraseña";
            BindingContext = ViewModel;
        }

        /// <summary>
        /// These handlers are empty and exist only to satisfy IAnimationPage.
        /// </summary>
        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }
        private void password_TextChanged(object sender, EventArgs e)
        {
            // If a key is missing, TryGetValue leaves the variable null, so the labels get a null
            // style.
            Application.Current.Resources.TryGetValue("ParagraphBold2", out var boldStyle);
            Application.Current.Resources.TryGetValue("Paragraph3", out var normalStyle);

            imageLetter1.IsVisible = password.Text.Any(char.IsUpper);
            letter1.TextDecorations = password.Text.Any(char.IsUpper) ? TextDecorations.Strikethrough : TextDecorations.None;
            letter1.Style = password.Text.Any(char.IsUpper) ? (Style)boldStyle : (Style)normalStyle;

            // Any character that is not a letter or digit counts, so a space counts too; for
            // example, "abc 1" meets this rule.
            imageSpecial1.IsVisible = password.Text.Any(c => !char.IsLetterOrDigit(c));
            special1.TextDecorations = password.Text.Any(c => !char.IsLetterOrDigit(c)) ? TextDecorations.Strikethrough : TextDecorations.None;
            special1.Style = password.Text.Any(c => !char.IsLetterOrDigit(c)) ? (Style)boldStyle : (Style)normalStyle;

            imageLetter2.IsVisible = password.Text.Any(char.IsLower);
            letter2.TextDecorations = password.Text.Any(char.IsLower) ? TextDecorations.Strikethrough : TextDecorations.None;
            letter2.Style = password.Text.Any(char.IsLower) ? (Style)boldStyle : (Style)normalStyle;

            // "Abcdefg!" has a length of 8 and meets this rule, while "Abcdef!" has 7 and does
            // not.
            imageCharacter8.IsVisible = password.Text.Length >= 8;
            character8.TextDecorations = password.Text.Length >= 8 ? TextDecorations.Strikethrough : TextDecorations.None;
            character8.Style = password.Text.Length >= 8 ? (Style)boldStyle : (Style)normalStyle;
        }
    }
}
