using System.Diagnostics;
using ElsaZa.Common;
using ElsaZa.Host;
using ElsaZa.Session;
using ElsaZa.ViewModels;
using ElsaZa.Views.MyAccount;
using ElsaZa.Views.Templates.Modal;
using Xamarin.Forms;

namespace ElsaZa.Tests.MyAccount
{
    /// <summary>
    /// The app started with a saved log-in and the My Account tab tapped, as a user finds it.
    /// </summary>
    internal static class AccountTab
    {
        /// <summary>
        /// Installs the app, logs in as the login page does, starts it again and taps "Mi Cuenta";
        /// returns the app and the tab's root page.
        /// </summary>
        public static (global::ElsaZa.App App, MyAccountPage Account) Open(string baseUrl, string username, string password)
        {
            AppHost.Install();
            AppHost.Launch(baseUrl);
            AppHost.OnMainAsync(() => Principal.Shared.SetToken(username, password)).Wait();
            return Launch(baseUrl);
        }

        /// <summary>
        /// Starts the app again (its saved log-in kept) and taps "Mi Cuenta".
        /// </summary>
        public static (global::ElsaZa.App App, MyAccountPage Account) Launch(string baseUrl)
        {
            var app = AppHost.Launch(baseUrl);
            AppHost.OnMain(() =>
            {
                var main = (TabbedPage)app.MainPage;
                main.CurrentPage = main.Children.Single(tab => tab.Title == "Mi Cuenta");
            });
            return (app, (MyAccountPage)NavigationHolder.Shared.MyAccountNavigation.NavigationStack[0]);
        }

        /// <summary>
        /// The page on top of the tab's stack.
        /// </summary>
        public static Page Top => Phone.Run(() => NavigationHolder.Shared.MyAccountNavigation.NavigationStack.Last());

        /// <summary>
        /// Lets the app run until the condition holds: a call to the server can outlast the quiet
        /// time AppHost.Settle waits for.
        /// </summary>
        public static void Until(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            AppHost.Settle();
            while (!Phone.Run(condition))
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(20), "The app did not get there in time.");
                Thread.Sleep(50);
                AppHost.Settle();
            }
        }

        /// <summary>
        /// Taps the button of the page that shows this text.
        /// </summary>
        public static void Tap(Element page, string text)
        {
            IEnumerable<Element> Descendants(Element element) =>
                ((IElementController)element).LogicalChildren.SelectMany(child => Descendants(child).Prepend(child));
            ((IButtonController)Descendants(page).OfType<Button>().Single(it => it.Text == text)).SendClicked();
        }

        /// <summary>
        /// The text of the short black message shown over a view model's page, or null.
        /// </summary>
        public static string BlackMessage(BaseViewModel viewModel)
        {
            return Phone.Run(() => viewModel.BaseContainer.Children.OfType<ToastBlackModal>().FirstOrDefault()?.FindByName<Label>("labelText").Text);
        }
    }
}
