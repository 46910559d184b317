/*
 * Slides the header of a portfolio page up and down as its transaction list scrolls, and the page
 * itself slides in from the bottom. The constructor builds the view model and the XAML, then gives
 * the view model the layout container. The scroll handler moves the header through the view
 * model's HeaderPositionY.
 */
namespace ElsaZa.Views.Goals
{
	public partial class PortfolioPage : global::Xamarin.Forms.ContentPage, global::FormsControls.Base.IAnimationPage
	{
		public global::ElsaZa.ViewModels.Goals.PortfolioViewModel ViewModel { get; }

		/// <summary>
		/// The header's vertical offset, kept between -140 and 0.
		/// </summary>
		double headerPosition;

		public FormsControls.Base.IPageAnimation PageAnimation { get; } = new FormsControls.Base.SlidePageAnimation
		{
			Duration = FormsControls.Base.AnimationDuration.Long,
			Subtype = FormsControls.Base.AnimationSubtype.FromBottom
		};

		public PortfolioPage()
		{
			ViewModel = new global::ElsaZa.ViewModels.Goals.PortfolioViewModel();

			InitializeComponent();
			// This must follow InitializeComponent, which creates baseLayout.
			ViewModel.BaseContainer = baseLayout.main;

			BindingContext = ViewModel;

			baseLayout.BackNavigation = Common.NavigationHolder.Shared.GoalsNavigation;
			baseLayout.ShowBackButton = true;
			baseLayout.BackButtonTitle = "Mis Metas";
			baseLayout.Title = "Portafolio";
		}

		private void transactions_Scrolled(object sender, global::Xamarin.Forms.ItemsViewScrolledEventArgs e)
		{
			// Scroll events at or above the top leave the header where it is.
			if(e.VerticalOffset <= 0)
			{
				return;
			}

			if(e.VerticalDelta < 0)
			{
				// Scrolling up has a negative delta, so the header moves down: at -100 with a
				// delta of -30 it becomes -70, capped at 0.
				headerPosition = headerPosition - e.VerticalDelta;
				headerPosition = headerPosition >= 0 ? 0 : headerPosition;
				ViewModel.HeaderPositionY = Xamarin.Forms.Constraint.Constant(headerPosition);
				return;
			}

			headerPosition = headerPosition - e.VerticalDelta;
			// Scrolling down moves the header up: at -100 with a delta of 60 it becomes -160,
			// clamped to -140.
			headerPosition = headerPosition < -140 ? -140 : headerPosition;
			ViewModel.HeaderPositionY = Xamarin.Forms.Constraint.Constant(headerPosition);
		}

		public void OnAnimationStarted(bool isPopAnimation)
		{
		}

		public void OnAnimationFinished(bool isPopAnimation)
		{
		}
	}
}
