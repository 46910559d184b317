/*
 * Sets up the app's startup flow. The constructor subscribes to login-service events that refresh
 * or close the shared Principal session, and shows a splash page. OnStart then loads
 * configuration, registers for push notifications, initializes any existing session, and chooses
 * the main, developer or login page from the session state.
 */
using System;
using Xamarin.Forms;
using FormsControls.Base;

using WSClient.Services;
using ElsaZa.Session;
using ElsaZa.Models;
using ElsaZa.Views;
using System.Threading.Tasks;
using ElsaZa.Views.Login;

namespace ElsaZa
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            
            Sharpnado.Tabs.Initializer.Initialize(false, false);
            Sharpnado.Shades.Initializer.Initialize(loggingEnabled: false, debugLogginEnabled: false);

            // The handler is async void, so the event raiser does not wait for the session refresh
            // to finish.
            LoginService.Instance.CustomerLogin += async (s, a) =>
            {
                await Principal.Shared.RefreshSession();
            };

            LoginService.Instance.CloseSessionEvent += (s, a) =>
            {
                // With an active session, it is closed and a "Closed" message is queued; otherwise
                // only the customer-area token is cleared.
                if (Principal.Shared.Session)
                {
                    Principal.Shared.CloseSession();
                    MessageStack.Shared.Put("Closed");
                }
                else
                {
                    WSClient.TokenResource.Instance.ClearCustomerAreaToken();
                }                
            };

            MainPage = new AnimationNavigationPage(new SplashPage());
        }

        protected override void OnStart()
        {
            Configuration.Configuration.Instance.SetInfo();
            Configuration.Configuration.Instance.SetWSConfiguration();
            OneSignalRegistration();

            // Wait blocks until session setup finishes, so the page choice below sees the
            // initialized session; Task.Run keeps the awaits off the UI context.
            Task.Run(async () =>
            {
                if (Principal.Shared.Session)
                {
                    await ElsaZa.Session.Principal.Shared.InitSession();
                    Models.ThemeController.Shared.SetMain();
                }
                
            }).Wait();

            if (Principal.Shared.Session)
            {
                if (Principal.Shared.IsSuper)
                {
                    MainPage = new DevelMainPage();
                }
                else
                {
                    MainPage = new MainPage();
                }
            }
            else
            {
                // Any leftover session data is cleared before the login page is shown.
                Principal.Shared.ClearSession();
                MainPage = new AnimationNavigationPage(new LoginPage());
            }
        }

        private void OneSignalRegistration()
        {
            // Reads the app id from Configuration, so this runs after the configuration calls in
            // OnStart.
            OneSignalSDK.Xamarin.OneSignal.Default.Initialize(Configuration.Configuration.Instance.OneSignalAppId);
            OneSignalSDK.Xamarin.OneSignal.Default.PromptForPushNotificationsWithUserResponse();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {

        }
    }
}
