/*
 * Registration password page that builds its view model and a bottom slide animation, hands the
 * layout's main container to the view model, and binds to it. On each password edit it re-checks
 * four rules, marking each met rule with a visible icon, strikethrough and bold style.
 */
using FormsControls.Base;
using ElsaZa.ViewModels.Login;
using System;
using System.Linq;
using Xamarin.Forms;

namespace ElsaZa.Views.Login
{
	public partial class RegisterPasswordPage : ContentPage, IAnimationPage
	{
		public RegisterPasswordViewModel ViewModel { get; }
		public IPageAnimation PageAnimation { get; }

		public RegisterPasswordPage()
		{
			ViewModel = new RegisterPasswordViewModel();
			PageAnimation = new SlidePageAnimation
			{
				Duration = AnimationDuration.Medium,
				Subtype = AnimationSubtype.FromBottom
			};

			// InitializeComponent must run before baseLayout is touched, because the named
			// elements only exist after it.
			InitializeComponent();

			baseLayout.title.Text = "Registro de Usuario";
			ViewModel.BaseContainer = baseLayout.main;

			BindingContext = ViewModel;
		}

		private void password_TextChanged(object sender, EventArgs e)
		{
			// If a style key is missing, TryGetValue yields null, so the cast assigns a null
			// Style.
			Application.Current.Resources.TryGetValue("ParagraphBold2", out var styleBold);
			Application.Current.Resources.TryGetValue("Paragraph3", out var styleNormal);

			imageLetter1.IsVisible = password.Text.Any(char.IsUpper);
			letter1.TextDecorations = password.Text.Any(char.IsUpper) ? TextDecorations.Strikethrough : default;
			letter1.Style = (Style)(password.Text.Any(char.IsUpper) ? styleBold : styleNormal);

			// Any character that is neither letter nor digit counts as special, so a space passes:
			// "abc 1" meets this rule and the lowercase rule.
			imageSpecial1.IsVisible = password.Text.Any(c => !char.IsLetterOrDigit(c));
			special1.TextDecorations = password.Text.Any(c => !char.IsLetterOrDigit(c)) ? TextDecorations.Strikethrough : default;
			special1.Style = (Style)(password.Text.Any(c => !char.IsLetterOrDigit(c)) ? styleBold : styleNormal);

			imageLetter2.IsVisible = password.Text.Any(char.IsLower);
			letter2.TextDecorations = password.Text.Any(char.IsLower) ? TextDecorations.Strikethrough : default;
			letter2.Style = (Style)(password.Text.Any(char.IsLower) ? styleBold : styleNormal);

			imageCharacter8.IsVisible = password.Text.Length >= 8;
			character8.TextDecorations = password.Text.Length >= 8 ? TextDecorations.Strikethrough : default;
			character8.Style = (Style)(password.Text.Length >= 8 ? styleBold : styleNormal);
		}

		/// <summary>
		/// Both handlers are empty, present only to satisfy IAnimationPage.
		/// </summary>
		public void OnAnimationStarted(bool isPopAnimation) { }

		public void OnAnimationFinished(bool isPopAnimation) { }
	}
}
