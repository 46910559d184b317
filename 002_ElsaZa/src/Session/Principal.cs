using System.ComponentModel;
using System.Threading.Tasks;
using bravovan.CustomerArea.Request;
using ElsaZa.Models.Notifications;
using ElsaZa.Models.Profile;
using ElsaZa.Views;
using ElsaZa.Views.Login;
using FormsControls.Base;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model.Enum;
using WSClient.Services;
using Xamarin.Forms;

namespace ElsaZa.Session
{
    /// <summary>
    /// The signed-in user. The credentials of the log-in (the token) are kept in the app's
    /// properties, so a session survives a restart of the app; with them the customer-area
    /// session is opened again whenever it has closed. A super user may act as one of their
    /// clients: the customer-area session is then the client's, opened by card.
    /// </summary>
    public class Principal : INotifyPropertyChanged
    {
        public static Principal Shared { get; } = new Principal();

        private const string UsernameKey = "Principal.Username";
        private const string PasswordKey = "Principal.Password";

        /// <summary>
        /// Card of the client a super user acts as, or null.
        /// </summary>
        private string _clientCard;

        private Principal() { }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// True while a log-in is saved.
        /// </summary>
        public bool Session => Application.Current.Properties.ContainsKey(UsernameKey);

        private bool _isSuper;
        /// <summary>
        /// The signed-in user is a seller (the developer category); it stays so while they act as
        /// a client.
        /// </summary>
        public bool IsSuper
        {
            get => _isSuper;
            private set
            {
                _isSuper = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSuper)));
            }
        }

        private static DeviceType DeviceType => Device.RuntimePlatform == Device.iOS ? DeviceType.Iphone8 : DeviceType.Android;

        private static string Saved(string key)
        {
            return Application.Current.Properties.TryGetValue(key, out var value) ? (string)value : null;
        }

        /// <summary>
        /// Saves the credentials the session logs in with (after a log-in or a password change).
        /// </summary>
        public async Task SetToken(string username, string password)
        {
            Application.Current.Properties[UsernameKey] = username;
            Application.Current.Properties[PasswordKey] = password;
            await Application.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// Logs the customer-area session in with the saved credentials, or by the client's card
        /// while a super user acts as one, and returns the log-in's answer.
        /// </summary>
        public async Task<bravovan.Response> RefreshSession()
        {
            var session = await TokenResource.Instance.CustomerArea();
            if (_clientCard != null)
            {
                return await new LoginSSORQ
                {
                    Session = session,
                    Card = _clientCard,
                    OperatorUsername = Saved(UsernameKey),
                    OperatorPassword = Saved(PasswordKey),
                    DeviceType = DeviceType
                }.Send();
            }

            return await new LoginRQ
            {
                Session = session,
                Username = Saved(UsernameKey),
                Password = Saved(PasswordKey),
                DeviceType = DeviceType
            }.Send();
        }

        /// <summary>
        /// Starts the saved session: logs in and loads the profile. A log-in the server refuses
        /// ends the session, and the login page then says it expired; when the server cannot be
        /// reached the session stays and the profile stays empty (the main page offers a retry).
        /// </summary>
        public async Task InitSession()
        {
            var login = await RefreshSession();
            if (!login.Success)
            {
                if (login.AnswerCode != bravovan.Request<bravovan.CustomerArea.Response.GetCustomerRP>.CommunicationError)
                {
                    LoginService.Instance.CloseSession();
                }
                return;
            }

            await LoadProfile();
        }

        /// <summary>
        /// Loads the profile of the customer the customer-area session is logged in as, and the
        /// bell's messages with it.
        /// </summary>
        public async Task LoadProfile()
        {
            var customer = await new GetCustomerRQ
            {
                Session = await TokenResource.Instance.CustomerArea()
            }.Send();
            if (customer.Success)
            {
                CustomerProfile.Instance.SetInfoFromCustomer(customer.Customer);
                if (_clientCard == null)
                {
                    IsSuper = customer.Customer.Category == Configuration.Configuration.Instance.DeveloperCategoryId.ToString();
                }
                // The bell's messages come with the profile.
                await NotificationsList.Current.Search();
            }
        }

        /// <summary>
        /// A super user starts acting as the client with this card: the session and the profile
        /// become the client's. The caller keeps the super user's own to go back to.
        /// </summary>
        public async Task InitSessionSSO(string card)
        {
            _clientCard = card;
            var login = (LoginSSORP)await RefreshSession();
            if (!login.Success)
            {
                _clientCard = null;
                return;
            }

            CustomerProfile.Instance.SetInfoFromCustomer(login.Customer);
            CustomerProfile.Instance.ShowClientLabel = true;
        }

        /// <summary>
        /// The super user stops acting as a client: their own profile and customer-area session,
        /// kept on StackCustomerHolder when the client's began, come back, with their main page.
        /// </summary>
        public void CloseSessionSSO()
        {
            _clientCard = null;
            CustomerProfile.Instance = StackCustomerHolder.Shared.CustomerStack.Pop();
            TokenResource.Instance._customerArea = StackCustomerHolder.Shared.TokenStack.Pop();
            Application.Current.MainPage = new DevelMainPage();
        }

        /// <summary>
        /// Forgets the session: the saved credentials, the customer-area session, the profile and the
        /// movements the account's list keeps.
        /// </summary>
        public void ClearSession()
        {
            Application.Current.Properties.Remove(UsernameKey);
            Application.Current.Properties.Remove(PasswordKey);
            _ = Application.Current.SavePropertiesAsync();
            _clientCard = null;
            IsSuper = false;
            TokenResource.Instance.ClearCustomerAreaToken();
            CustomerProfile.Instance.Clear();
            ViewModels.UserInfo.TransactionsViewModel.ReInitStatus();
        }

        /// <summary>
        /// Ends the session and goes back to the login page.
        /// </summary>
        public void CloseSession()
        {
            ClearSession();
            Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.MainPage = new AnimationNavigationPage(new LoginPage());
            });
        }
    }
}
