using System.Net;
using System.Net.Sockets;
using System.Text;
using APIClient;
using APIClient.CytaLio.Request;
using APIClient.Misiones.Request;
using APIClient.Transfers.Model;
using APIClient.Transfers.Request;
using ElsaZa.StandIn;
using Newtonsoft.Json.Linq;

namespace ElsaZa.Tests.APIClient
{
    /// <summary>
    /// The REST calls of 001 against the back-end stand-in, with the paths and credentials the
    /// app's Configuration sends; each answer must carry its data file's values.
    /// </summary>
    public class RestCallsTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this constructor runs before every test
        /// and undoes the closed-port configuration that NothingListeningGivesServiceUnavailable
        /// leaves behind.
        /// </summary>
        public RestCallsTests(StandInFixture server)
        {
            Configure(server.BaseUrl);
        }

        private static void Configure(string baseUrl)
        {
            // Transfers and the app's own base URL share the server root, while missions sit under
            // /mx/api/, so the request classes must add their own paths to these bases.
            Settings.SetConfiguration(new Dictionary<string, object>
            {
                { "ApiTransferURL", baseUrl },
                { "ApiTransferUsername", "<TRANSFER_USERNAME>" },
                { "ApiTransferPassword", "<TRANSFER_PASSWORD>" },
                { "ApiTransferProgramCode", "<TRANSFER_PROGRAM_CODE>" },
                { "URLFElsaZa", baseUrl },
                { "LideresAPIUsername", "<API_USERNAME>" },
                { "LideresAPIPassword", "<API_PASSWORD>" },
                { "ApiGiftCardProgramCode", "<GIFTCARD_PROGRAM_CODE>" },
                { "ApiGiftCardUsername", "<GIFTCARD_USERNAME>" },
                { "ApiGiftCardPassword", "<GIFTCARD_PASSWORD>" },
                { "ApiMissionsURL", baseUrl + "/mx/api/" },
                { "ApiMissionsUserName", "<MISSIONS_USERNAME>" },
                { "ApiMissionsPassword", "<MISSIONS_PASSWORD>" }
            });
        }

        /// <summary>The data file of one call.</summary>
        private static JObject Data(string name) =>
            JObject.Parse(File.ReadAllText(Path.Combine(StandInServer.DefaultDataDir, "rest", name + ".json")));

        /// <summary>
        /// Builds a transfer with fixed client details. Only the SKU and the amount vary between
        /// tests, and the SKU is what decides between the accepted and the refused answers.
        /// </summary>
        private static MakeTransferRQ Transfer(string sku, string amount) => new MakeTransferRQ
        {
            SkuCode = sku,
            Amount = amount,
            TypeCredit = string.Empty,
            BankReference = string.Empty,
            DateTransfer = "2025-03-01",
            NameClient = "María",
            LastnameClient = "López",
            EmailClient = "maria@example.com",
            AccountNumber = "4000123412341234",
            NumberPhone = "5512345678",
            SendMail = false
        };

        [Fact]
        public async Task TransferIsMade()
        {
            // The file holds an "answer" for accepted transfers and a "refused" entry for the
            // others.
            var data = Data("make-transfer")["answer"];

            var response = await Transfer("TAE-100", "0").Send();

            Assert.True(response.Success);
            Assert.Equal((string)data["reference"], response.Reference);
            Assert.Equal((string)data["authorizationCode"], response.AuthorizationCode);
        }

        [Fact]
        public async Task RefusedTransferFails()
        {
            var refused = Data("make-transfer")["refused"];

            // Sends the first SKU listed under "refused" and expects that entry's message and
            // numeric code back instead of a reference.
            var response = await Transfer((string)refused["skuCode"][0], "0").Send();

            Assert.False(response.Success);
            Assert.Equal((string)refused["answer"]["message"], response.Message);
            Assert.Equal((int)refused["answer"]["code"], response.Code);
        }

        [Fact]
        public async Task GiftCardIsIssuedAndMailed()
        {
            var data = Data("get_gift_card")["answer"]["giftCard"];

            // The program code matches the ApiGiftCardProgramCode placeholder set in Configure.
            var card = await new GetGiftCardRQ
            {
                GiftCard = new GiftCardRQ { ProgramCode = "<GIFTCARD_PROGRAM_CODE>", SkuCode = "GC-CINE-500", Amount = "500", Name = "María", Lastname = "López", Email = "maria@example.com", AccountNumber = "4000123412341234" }
            }.Send();
            Assert.True(card.Success);
            Assert.Equal((string)data["folio"], card.GiftCard.Folio);
            Assert.Equal((double)data["amount"], card.GiftCard.Amount);

            // The mail request reuses the folio and reference returned by the issue call, so it
            // only runs after a successful issue.
            var mail = await new SendMailCardRQ
            {
                Referene = new GiftReferene { Folio = card.GiftCard.Folio, Reference = card.GiftCard.Reference }
            }.Send();
            Assert.True(mail.Success);
        }

        [Fact]
        public async Task SkuListIsRead()
        {
            var data = Data("sku_list")["answer"]["skuGiftCard"];

            var response = await new SkuListRQ().Send();

            Assert.True(response.Success);
            // Assert.Equal on two sequences compares them in order, so the response must keep the
            // data file's SKU order and count.
            Assert.Equal(data.Select(s => (string)s["skuCode"]), response.SkuGiftCard.Select(s => s.Sode));
            Assert.Equal((string)data[0]["stock"], response.SkuGiftCard[0].Stock);
        }

        [Fact]
        public async Task MissionListHoldsTheStatusAskedFor()
        {
            // Only missions whose mission_status is 2 are expected, matching StatusMission "2"
            // below, so the answer must leave out missions with any other status.
            var data = Data("clientMissions")["answer"]["result"]
                .Where(m => (int)m["Mission"]["mission_status"] == 2).ToList();

            var response = await new ClientMissionsRQ
            {
                IdUserFNET = "100234",
                CardUserFNET = "4000123412341234",
                DocumentUserFNET = "mlopez",
                Category = "1387",
                StatusMission = "2"
            }.Send();

            Assert.True(response.Success);
            Assert.Equal(data.Select(m => (string)m["Mission"]["idMission"]), response.MissionList.Select(m => m.Mission.Id));
            Assert.Equal((string)data[0]["Mission"]["mission_name"], response.MissionList[0].Mission.Name);
        }

        [Fact]
        public async Task MissionEvidenceIsUploaded()
        {
            // A small in-memory stream stands in for the evidence file; the using declaration
            // disposes it when the test ends.
            using var audio = new MemoryStream(Encoding.ASCII.GetBytes("ID3 audio"));

            var response = await new InsertMissionRQ
            {
                IdUserFNET = "100234",
                CardUserFNET = "4000123412341234",
                DocumentUserFNET = "mlopez",
                CategoryCardFNET = "1387",
                UserName = "mlopez",
                IdMission = "42",
                FileStream = audio,
                FileName = "evidencia.mp3",
                FileMediaType = "audio/mpeg"
            }.Send();

            Assert.True(response.Success);
            Assert.Equal((string)Data("insertMission")["answer"]["message"], response.Message);
        }

        [Fact]
        public async Task TermsAreRead()
        {
            var response = await new TermsRQ().Send();

            Assert.True(response.Success);
            Assert.Equal((string)Data("call_TYC")["answer"]["textData"], response.TextData);
        }

        [Fact]
        public async Task QuestionsAreRead()
        {
            var data = Data("call_FAQ")["answer"]["qalist"];

            var response = await new QuestionsRQ().Send();

            Assert.True(response.Success);
            Assert.Equal(data.Select(q => (string)q["question"]), response.QuestionList.Select(q => q.Question));
            Assert.Equal((string)data[0]["answer"], response.QuestionList[0].Answer);
        }

        [Fact]
        public async Task BannersAreRead()
        {
            var data = Data("call_GALERIAS")["answer"]["response"];

            // Gallery 20 is the only gallery this test asks for.
            var response = await new BannersRQ { GalleryId = "20" }.Send();

            Assert.True(response.Success);
            Assert.Equal(data.Select(b => (string)b["GalleryBanner_Titulo"]), response.GalleryBanners.Select(b => b.GalleryBannerTitle));
            // Converts the data file's date to DateTime, so the comparison checks the parsed date
            // and not the text.
            Assert.Equal((DateTime)data[0]["GalleryBannerDateEnd"], response.GalleryBanners[0].GalleryBannerDateEnd);
        }

        [Fact]
        public async Task UnforgivablesAreRead()
        {
            var data = Data("call_IMPERDONABLES")["answer"]["unforgivables"];

            var response = await new UnforgivablesRQ { Card = "4000123412341234", PeriodId = "12" }.Send();

            Assert.True(response.Success);
            Assert.Equal(data.Select(u => (string)u["sku"]), response.Unforgivables.Select(u => u.Sku));
            // Indexes the second entry, so the data file must hold at least two unforgivables.
            Assert.Equal((double)data[1]["totalToBuy"], response.Unforgivables[1].TotalToBuy);
        }

        [Fact]
        public async Task EvaluationIsRecorded()
        {
            // Four bytes are enough for the upload, because only the answer's result is checked.
            using var photo = new MemoryStream(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            var request = new RecordEvaluationRQ
            {
                Card = "4000123412341234",
                CategoriaEvaluacion = "1",
                PeriodId = "12",
                Mes = "3",
                Latitude = "19.4326",
                Longitude = "-99.1332"
            };
            // FileStream and FileName are parallel lists: the photo and its name must be added at
            // the same position.
            request.FileStream.Add(photo);
            request.FileName.Add("organigrama.jpg");

            var response = await request.Send();

            Assert.True(response.Success);
            Assert.Equal((string)Data("record_autoevaluacion")["answer"]["result"], response.Result);
        }

        [Fact]
        public async Task NothingListeningGivesServiceUnavailable()
        {
            // Binding to port 0 lets the system choose a free port. Stopping the listener straight
            // after leaves that port most likely with nothing listening.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Configure($"http://127.0.0.1:{port}");

            var response = await new TermsRQ().Send();

            Assert.False(response.Success);
            // A failed connection must come back as an unsuccessful response carrying this
            // message, not as an exception.
            Assert.Equal("Servicio no disponible", response.Message);
        }
    }
}
