/*
 * Login page that slides in from the bottom and binds to a login view model. Each time it appears,
 * it checks the shared message stack, and if that holds an entry it shows a session-expired
 * warning toast.
 */
using FormsControls.Base;
using ElsaZa.Models;
using ElsaZa.Views.Templates.Modal;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : Xamarin.Forms.ContentPage, FormsControls.Base.IAnimationPage
    {
		public ViewModels.Login.LoginViewModel ViewModel;
		public LoginPage()
		{
			ViewModel = new ViewModels.Login.LoginViewModel();
			PageAnimation = new SlidePageAnimation
			{
				Duration = AnimationDuration.Medium,
				Subtype = AnimationSubtype.FromBottom
			};
			InitializeComponent();
			// The named element main is only assigned during InitializeComponent, so this must
			// come after that call.
			ViewModel.BaseContainer = main;
			BindingContext = ViewModel;
		}

		public IPageAnimation PageAnimation { get; }

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if(!MessageStack.Shared.IsEmpty())
			{
				// Popping one entry per appearance keeps the same toast from showing again on the
				// next appearance.
				MessageStack.Shared.Pop();
				ViewModel.ShowToastModal("Red Asociada", "Su sesión ha expirado, necesitar iniciar sesión nuevamente", ToastModal.Type.WARNING);
			}
		}

		/// <summary>
		/// Both handlers are empty and exist only to satisfy IAnimationPage.
		/// </summary>
		public void OnAnimationFinished(bool isPopAnimation)
		{
		}

		public void OnAnimationStarted(bool isPopAnimation)
		{
		}
	}
}
