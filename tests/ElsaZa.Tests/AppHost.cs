using ElsaZa.Host;
using ElsaZa.Views.Templates.Modal;
using WSClient;
using WSClient.Services;
using Xamarin.Forms;

namespace ElsaZa.Tests
{
    /// <summary>
    /// Runs the app in a test as the phone stand-in (stubs/Host) runs it: on the phone's main
    /// thread, pointed at the back-end stand-in through ELSAZA_SERVER, with the app's storage in
    /// a folder of the test run.
    /// </summary>
    public static class AppHost
    {
        private static readonly string Storage =
            Path.Combine(Path.GetTempPath(), "elsaza-phone-" + Environment.ProcessId);

        /// <summary>
        /// A fresh install: the app's storage (saved session included) is emptied.
        /// </summary>
        public static void Install()
        {
            Phone.Start(Storage);
            Phone.ClearStorage();
        }

        /// <summary>
        /// Starts the app against the server at baseUrl, as a new process on the phone would (no
        /// cached service sessions, no handlers of an earlier App), and returns it once the start
        /// has settled. The app's storage stays as it was, so a saved session is restored.
        /// </summary>
        public static global::ElsaZa.App Launch(string baseUrl)
        {
            Phone.Start(Storage);
            Environment.SetEnvironmentVariable("ELSAZA_SERVER", baseUrl);
            LoginService.Instance.CustomerLogin = null;
            LoginService.Instance.CloseSessionEvent = null;
            TokenResource.Instance.ClearCustomerAreaToken();
            TokenResource.Instance.ClearTerminalToken();
            TokenResource.Instance.ClearBackOfficeToken();
            var app = Phone.Launch(() => new global::ElsaZa.App());
            Settle();
            return app;
        }

        /// <summary>
        /// Waits until the main thread is idle; an exception nobody caught there fails the test.
        /// </summary>
        public static void Settle()
        {
            Phone.Settle();
            var errors = new List<Exception>();
            while (Phone.Errors.TryDequeue(out var error))
            {
                errors.Add(error);
            }
            if (errors.Count > 0)
            {
                throw new AggregateException("Unhandled on the app's main thread", errors);
            }
        }

        /// <summary>
        /// The page on the screen (the top modal page, else the main page's current page).
        /// </summary>
        public static Page ShownPage(global::ElsaZa.App app) => Phone.Run(() => Phone.ShownPage(app));

        /// <summary>
        /// Runs the work on the main thread, as a tap would, and waits until the app settles.
        /// </summary>
        public static void OnMain(Action work)
        {
            Phone.Run(work);
            Settle();
        }

        /// <summary>
        /// Runs asynchronous work on the main thread (e.g. a view model's Task method) to its end.
        /// </summary>
        public static async Task OnMainAsync(Func<Task> work)
        {
            await Phone.RunAsync(work).ConfigureAwait(false);
            Settle();
        }

        /// <summary>
        /// Title and text of the toast shown over a view model's BaseContainer, or null.
        /// </summary>
        public static (string Title, string Text)? Toast(RelativeLayout container)
        {
            return Phone.Run(() =>
            {
                var toast = container.Children.OfType<ToastModal>().FirstOrDefault(it => it.IsVisible);
                if (toast == null)
                {
                    return ((string, string)?)null;
                }
                return (toast.FindByName<Label>("labelTitle").Text, toast.FindByName<Label>("labelText").Text);
            });
        }
    }
}
