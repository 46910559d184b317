/*
 * Sets up the screen for creating a new password and marks off the password rules as the user
 * types. The constructor builds the view model and a slide-from-bottom animation, hands the view
 * model the layout's main container, sets the title and binds the page. On every text change, the
 * handler checks four rules: an uppercase letter, a character that is not a letter or digit, a
 * lowercase letter, and a length of at least eight. For each rule that is met, it shows the rule's
 * icon, strikes through its label and switches the label to the bold style.
 */
using FormsControls.Base;
using ElsaZa.ViewModels.Login.RecoverPassword;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Login.RecoverPassword
{
    public partial class UpdatePasswordPage : ContentPage, IAnimationPage
    {
        public UpdatePasswordViewModel ViewModel { get; }
        public IPageAnimation PageAnimation { get; }



        public UpdatePasswordPage()
        {
            ViewModel = new UpdatePasswordViewModel();
            PageAnimation = new SlidePageAnimation { Duration = AnimationDuration.Medium, Subtype = AnimationSubtype.FromBottom };
            InitializeComponent();
            // This must follow InitializeComponent, because baseLayout is only created from the
            // XAML there.
            ViewModel.BaseContainer = baseLayout.main;
            baseLayout.title.Text = "Crear Contraseña";
            BindingContext = ViewModel;
        }

        public void OnAnimationStarted(bool isPopAnimation) { }
        public void OnAnimationFinished(bool isPopAnimation) { }

        private void password_TextChanged(object sender, EventArgs e)
        {
            Application.Current.Resources.TryGetValue("ParagraphBold2", out var bold);
            Application.Current.Resources.TryGetValue("Paragraph3", out var regular);

            imageLetter1.IsVisible = password.Text.Any(char.IsUpper);
            letter1.TextDecorations = password.Text.Any(char.IsUpper) ? TextDecorations.Strikethrough : TextDecorations.None;
            letter1.Style = password.Text.Any(char.IsUpper) ? (Style)bold : (Style)regular;

            // Spaces and punctuation both count here, since any character that is not a letter or
            // digit passes.
            imageSpecial1.IsVisible = password.Text.Any((c) => !char.IsLetterOrDigit(c));
            special1.TextDecorations = password.Text.Any((c) => !char.IsLetterOrDigit(c)) ? TextDecorations.Strikethrough : TextDecorations.None;
            special1.Style = password.Text.Any((c) => !char.IsLetterOrDigit(c)) ? (Style)bold : (Style)regular;

            imageLetter2.IsVisible = password.Text.Any(char.IsLower);
            letter2.TextDecorations = password.Text.Any(char.IsLower) ? TextDecorations.Strikethrough : TextDecorations.None;
            letter2.Style = password.Text.Any(char.IsLower) ? (Style)bold : (Style)regular;

            // For example, "Abc1" meets the uppercase and lowercase rules but fails this one,
            // because its length of 4 is below 8.
            imageCharacter8.IsVisible = password.Text.Length >= 8;
            character8.TextDecorations = password.Text.Length >= 8 ? TextDecorations.Strikethrough : TextDecorations.None;
            character8.Style = password.Text.Length >= 8 ? (Style)bold : (Style)regular;
        }
    }
}
