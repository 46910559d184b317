using System.Diagnostics;
using System.Windows.Input;
using ElsaZa.Host;
using ElsaZa.ViewModels;
using ElsaZa.ViewModels.Login;
using ElsaZa.Views.Login;
using ElsaZa.Views.Templates.Modal;
using Xamarin.Forms;

namespace ElsaZa.Tests.Login
{
    /// <summary>
    /// The app freshly installed and started on its login page, and taps on the pages after it.
    /// </summary>
    internal static class LoginScreen
    {
        public static (global::ElsaZa.App App, LoginViewModel ViewModel) Open(string baseUrl)
        {
            AppHost.Install();
            var app = AppHost.Launch(baseUrl);
            var page = Assert.IsType<LoginPage>(AppHost.ShownPage(app));
            return (app, page.ViewModel);
        }

        /// <summary>
        /// Executes a bound command as a tap does and waits until the work it started has ended.
        /// </summary>
        public static void Tap(BaseViewModel viewModel, ICommand command)
        {
            AppHost.OnMain(() => command.Execute(null));
            var clock = Stopwatch.StartNew();
            while (viewModel.IsBusy && clock.ElapsedMilliseconds < 30000)
            {
                Thread.Sleep(20);
            }
            AppHost.Settle();
        }

        /// <summary>
        /// The view in the page's open modal (MainModalView), or null.
        /// </summary>
        public static View Modal(BaseViewModel viewModel)
        {
            return Phone.Run(() => OpenModal(viewModel)?.FindByName<ContentView>("modalContent").Content);
        }

        /// <summary>
        /// Taps the close button of the page's open modal.
        /// </summary>
        public static void CloseModal(BaseViewModel viewModel)
        {
            AppHost.OnMain(() => OpenModal(viewModel).FindByName<Button>("closeButton").SendClicked());
        }

        private static MainModalView OpenModal(BaseViewModel viewModel)
        {
            return viewModel.BaseContainer.Children.OfType<MainModalView>().FirstOrDefault(modal => modal.IsVisible);
        }
    }
}
