/*
 * Sends the web-service client's request classes straight to the fixture's server. The constructor
 * loads the settings and drops any held session tokens. Tests cover a new login and a retry on a
 * closed session for the customer area and the back office, terminal lookups by card and by email,
 * and sending pagination. They also cover the travel and alliances calls, the error answer for an
 * unreachable host, and the conversion helpers under a Spanish culture.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using bravovan.Model;
using WSClient;
using WSClient.Model.Enum;
using WSClient.Services;
using CA = bravovan.CustomerArea.Request;
using BO = WSClient.BackOffice.Request;
using TE = WSClient.Terminal.Request;
using AL = WSClient.Alianzas.request;
using TR = WSClient.Travel.Request;
using Common;

namespace ElsaZa.Tests.WSClient
{
    /// <summary>
    /// The SOAP client (003) against the back-end stand-in, configured with the keys the app passes.
    /// </summary>
    public class SoapClientTests : IClassFixture<StandInFixture>
    {
        private const string Card = "7016000418230";
        /// <summary>
        /// A session the server treats as closed, so any call made with it needs a new login.
        /// </summary>
        private const string ClosedSession = "CLOSED-SESSION";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from these settings with
        /// no cached tokens, including after a test that reconfigures.
        /// </summary>
        public SoapClientTests(StandInFixture server)
        {
            Configure(server.BaseUrl);
            TokenResource.Instance.ClearCustomerAreaToken();
            TokenResource.Instance.ClearTerminalToken();
            TokenResource.Instance.ClearBackOfficeToken();
        }

        /// <summary>The keys of Configuration.SetWSConfiguration, with the app's production values.</summary>
        private static void Configure(string baseUrl)
        {
            // The base URL feeds every endpoint, so all calls reach the fixture's server.
            bravovan.Settings.SetConfiguration(new Dictionary<string, object>
            {
                { "FNETInterfaceURL", baseUrl + "/web/interfaces" },
                { "TerminalOperator", "<TERMINAL_OPERATOR>" },
                { "TerminalPassword", "<TERMINAL_PASSWORD>" },
                { "TerminalSerial", "6704" },
                { "BackOfficeKind", "8" },
                { "BackOfficePassword", "<TERMINAL_PASSWORD>" },
                { "BackOfficeUsername", "<TERMINAL_OPERATOR>" },
                { "AlianzasURL", baseUrl + "/apis/core/2_6/AlliancesWS.php" },
                { "AlianzasidCanal", 1L },
                { "AlianzasidPrograma", 106L },
                { "AlianzasidUsuario", 431797L },
                { "AlianzasoperadorWS", "operador" },
                { "Alianzascontrasenia", "clave" },
                { "IdDispositivo", DeviceType.Android },
                { "CustomerKind", "3" },
                { "CustomerCampaignID", 2L },
                { "TRAVEL_URL", baseUrl + "/apis/travel/1_4/travel.php" },
                { "TRAVEL_USERNAME", "<TRAVEL_USERNAME>" },
                { "TRAVEL_PASSWORD", "<TRAVEL_PASSWORD>" }
            });
        }

        [Fact]
        public async Task Customer_area_call_on_a_closed_session_logs_in_again_and_retries_once()
        {
            // Counts the handler's runs so the test can require exactly one login for the single
            // retry.
            int logins = 0;
            Func<object, EventArgs, Task> login = async (s, a) =>
            {
                logins++;
                var rp = await new CA.LoginRQ
                {
                    Session = await TokenResource.Instance.CustomerArea(),
                    Username = "maria.lopez",
                    Password = "Lideres2026",
                    DeviceType = DeviceType.Android
                }.Send();
                Assert.True(rp.Success);
            };
            // The handler is attached only for this test and removed in finally, so no other test
            // logs in through it.
            LoginService.Instance.CustomerLogin += login;
            try
            {
                var rq = new CA.GetCustomerRQ { Session = ClosedSession };
                var rp = await rq.Send();

                Assert.Equal(1, logins);
                Assert.True(rp.Success, rp.Message);
                Assert.Equal(Card, rp.Customer.Card);
                Assert.Equal(12450, rp.Customer.Balance_points);
                Assert.Equal(new DateTime(1985, 4, 12), rp.Customer.Birthdate);
                // After the retry, the request holds the session TokenResource now hands out
                // rather than the closed one.
                Assert.Equal(await TokenResource.Instance.CustomerArea(), rq.Session);
            }
            finally
            {
                LoginService.Instance.CustomerLogin -= login;
            }
        }

        [Fact]
        public async Task Back_office_call_on_a_closed_session_retries_with_the_new_session()
        {
            var rq = new BO.VerifyCodeByCustomerRQ { SessionID = ClosedSession, CustomerID = 418230, VerificationCode = "40718235" };
            var rp = await rq.Send();

            Assert.Equal(0, rp.AnswerCode);
            // The retried request carries the new back-office session, whose id starts with "BO-".
            Assert.StartsWith("BO-", rq.SessionID);
        }

        [Fact]
        public async Task Terminal_finds_a_customer_by_card_and_by_email_and_refuses_an_unknown_card()
        {
            var found = await new TE.SearchCustomerByCardRQ { SessionID = await TokenResource.Instance.Terminal(), Card = Card }.Send();
            Assert.True(found.Success, found.Message);
            var customer = Assert.Single(found.CustomerList);
            Assert.Equal(Card, customer.Card);
            Assert.Equal(2944, customer.BalanceData.Category);

            var byEmail = await new TE.SearchCustomerByPersonalDataRQ { SessionID = await TokenResource.Instance.Terminal(), Email = "maria.lopez@correo.example" }.Send();
            Assert.True(byEmail.Success, byEmail.Message);
            Assert.Equal(Card, Assert.Single(byEmail.CustomerList).Card);

            var unknown = await new TE.SearchCustomerByCardRQ { SessionID = await TokenResource.Instance.Terminal(), Card = "7016000999999" }.Send();
            Assert.False(unknown.Success);
            // For an unknown card the server answers with code 59 and this message, and Success is
            // false.
            Assert.Equal(59, unknown.AnswerCode);
            Assert.Equal("Este usuario no está registrado", unknown.Message);
        }

        [Fact]
        public async Task Paged_customer_area_list_sends_its_pagination_and_reads_the_totals()
        {
            var session = await TokenResource.Instance.CustomerArea();
            await new CA.LoginRQ { Session = session, Username = "maria.lopez", Password = "Lideres2026", DeviceType = DeviceType.Android }.Send();
            // The full namespace is needed because the CA alias points to a different namespace.
            var rp = await new global::WSClient.CustomerArea.Request.GetMovementsRQ
            {
                Session = session,
                Pagination = new Pagination
                {
                    InitLimit = 0,
                    RowCount = 10,
                    Orders = new List<Order> { new Order { ColumnName = "MOVEMENT_LOCAL_DATE", Criterial = false } }
                }
            }.Send();

            Assert.True(rp.Success, rp.Message);
            Assert.NotEmpty(rp.Movements);
            // The total is read back from the pagination the answer carries.
            Assert.True(rp.Pagination.RecordsTotal > 0);
        }

        [Fact]
        public async Task Back_office_travel_and_alliances_answer_their_operations()
        {
            var periods = await new BO.GetPeriodsRQ { SessionID = await TokenResource.Instance.BackOffice(), ZoneId = 5 }.Send();
            Assert.True(periods.Success, periods.Message);

            var travel = await new TR.LoginOpRQ().Send();
            Assert.True(travel.Success, travel.Message);
            Assert.StartsWith("TR-", travel.Session);

            // VisitaOferta is read by the default HandleResonde; the alliances' success code is 100.
            var visit = await new AL.VisitaOfertaRQ { IdUsuario = 431797, IdOferta = 12 }.Send();
            Assert.Equal(100, visit.AnswerCode);
            Assert.True(visit.Success);
        }

        [Fact]
        public async Task Unreachable_service_gives_the_communication_error_instead_of_throwing()
        {
            // Port 0 lets the system choose a free port. Stopping the listener right away leaves a
            // port with nothing listening on it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Reconfiguring with that port makes the next request fail to connect.
            Configure("http://127.0.0.1:" + port);

            var rp = await new CA.GetCustomerRQ { Session = "CA-any" }.Send();

            Assert.False(rp.Success);
            // Code 666, with the message mapped to it in MessageDictionary, is what the client
            // returns instead of throwing.
            Assert.Equal(666, rp.AnswerCode);
            Assert.Equal(bravovan.WSClient.MessageDictionary.Map[666], rp.Message);
        }

        [Fact]
        public void Utilities_read_null_and_empty_as_zero_or_the_default_date_in_any_culture()
        {
            var culture = CultureInfo.CurrentCulture;
            // es-MX writes decimals with a comma, so reading "12450.5" as 12450.5 shows the
            // helpers do not follow the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("es-MX");
            try
            {
                Assert.Equal(0, Utilities.ConvertDouble(null));
                Assert.Equal(0, "".ConvertDouble());
                Assert.Equal(12450.5, "12450.5".ConvertDouble());
                Assert.Equal(0, Utilities.SaveInt64(null));
                Assert.Equal(0, Utilities.SaveInt64(""));
                Assert.Equal(300120, Utilities.SaveInt64("300120"));
                Assert.Equal(default, Utilities.ParseDate(null));
                Assert.Equal(default, "".ParseDate());
                Assert.Equal(new DateTime(2026, 11, 30, 10, 0, 0), "2026-11-30T10:00:00".ParseDate());
                Assert.Equal("1985-04-12", Utilities.DateFormat(new DateTime(1985, 4, 12)));
            }
            finally
            {
                // Restores the culture so later tests on this thread keep their own.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
