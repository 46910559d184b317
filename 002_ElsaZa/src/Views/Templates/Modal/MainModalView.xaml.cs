/*
 * Shows caller-supplied content in an animated popup. Body and CloseButtonText write straight into
 * XAML elements. OpenModal scales the popup up and fades in the backdrop, and the close button
 * reverses this, hides the view, then notifies Interface.
 */
using ElsaZa.Models.Template;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Templates.Modal
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainModalView : ContentView
	{
		public MainModalProtocol Interface;
		public View Body { set { modalContent.Content = value; } }
		public string CloseButtonText { set { closeButton.Text = value; } }
		public MainModalView()
		{
			InitializeComponent();
		}

        private async void closeButton_Clicked(object sender, EventArgs e)
        {
			modal.Scale = 1;
			background.Opacity = 0.7;
			await Task.WhenAll(
				modal.ScaleTo(0.1, 300, Easing.SinInOut),
				background.FadeTo(0, 300, Easing.SinInOut)
				);
			background.Opacity = 0;
			modal.Scale = 0.1;
			IsVisible = false;
			// Runs only after the close animation ends; a null Interface just closes.
			Interface?.ApplyAction();
		}

		public async void OpenModal()
        {
			// Made visible first so the grow-in animation can be seen.
			IsVisible = true;
			background.Opacity = 0;
			modal.Scale = 0.1;
			await Task.WhenAll(
				modal.ScaleTo(1, 300, Easing.SinInOut),
				background.FadeTo(0.7, 300, Easing.SinInOut)
				);
			modal.Scale = 1;
			background.Opacity = 0.7;
		}
	}
}
