using System.Text.Json.Nodes;
using System.Windows.Input;
using System.Text.RegularExpressions;
using APIClient.Models;
using ElsaZa.Common;
using ElsaZa.Controls;
using ElsaZa.Models;
using ElsaZa.Models.Missions;
using ElsaZa.Session;
using ElsaZa.StandIn;
using ElsaZa.ViewModels;
using ElsaZa.ViewModels.Missions;
using ElsaZa.Views;
using ElsaZa.Views.Missions;
using ElsaZa.Views.Templates.Lists;
using Xamarin.Forms;

namespace ElsaZa.Tests.Missions
{
    /// <summary>
    /// The Missions tab as a líder uses it against the back-end stand-in: the hub, the three lists
    /// with search and filters, a mission's detail and how each kind is done (upload, audio,
    /// trivia), and an evaluated mission's detail.
    /// </summary>
    public class MissionsTests : IClassFixture<StandInFixture>
    {
        private readonly string baseUrl;
        /// <summary>
        /// Set by OpenMissionsTab and read by tests to see which page is shown over the tabs.
        /// </summary>
        private global::ElsaZa.App app;

        public MissionsTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
            // Each test starts from a fresh install.
            AppHost.Install();
        }

        private static string DataFile(params string[] path) =>
            File.ReadAllText(Path.Combine(new[] { StandInServer.DefaultDataDir }.Concat(path).ToArray()));

        /// <summary>Ids of the REST missions of these statuses in the stand-in's data.</summary>
        private static List<string> RestIds(params int[] statuses) =>
            JsonNode.Parse(DataFile("rest", "clientMissions.json"))["answer"]["result"].AsArray()
                .Where(it => statuses.Contains((int)it["Mission"]["mission_status"]))
                .Select(it => (string)it["Mission"]["idMission"]).ToList();

        /// <summary>Charged points of the answered trivia (movements of kind 36) in the data.</summary>
        private static List<int> AnsweredTriviaPoints() =>
            Regex.Matches(DataFile("soap", "customerArea", "GetMovements.xml"), "<ca:movement>.*?</ca:movement>", RegexOptions.Singleline)
                .Where(it => it.Value.Contains("<ca:kind>36</ca:kind>"))
                .Select(it => int.Parse(Regex.Match(it.Value, "<ca:chargedPoints>(\\d+)").Groups[1].Value)).ToList();

        /// <summary>
        /// The navigation of the Missions tab, under the name NavigationHolder gives it.
        /// </summary>
        private static INavigation Missions => NavigationHolder.Shared.MisionsNavigation;

        /// <summary>
        /// The last page pushed on that tab.
        /// </summary>
        private static Page Top => Missions.NavigationStack.Last();

        /// <summary>
        /// Logs maria.lopez in, starts the app and chooses the Missions tab (the phone then makes its
        /// page appear), whose page loads the missions as it appears.
        /// </summary>
        private MissionsViewModel OpenMissionsTab()
        {
            // The first launch gives an app to sign in from; the second starts already signed in.
            AppHost.Launch(baseUrl);
            AppHost.OnMainAsync(() => Principal.Shared.SetToken("maria.lopez", "Lideres2026")).Wait();
            app = AppHost.Launch(baseUrl);
            var main = Assert.IsType<MainPage>(AppHost.ShownPage(app));
            // The tab is found by its root page type, not by its title.
            var tab = main.Children.OfType<NavigationPage>().Single(it => it.RootPage is MissionsPage);
            var hub = ((MissionsPage)tab.RootPage).ViewModel;
            // A load started by the start (while the tab is the first one) ends first.
            Until(() => !hub.IsBusy);
            AppHost.OnMain(() => main.CurrentPage = tab);
            // Selecting the tab makes its page appear and load again, and this second wait covers
            // that load.
            Until(() => !hub.IsBusy);
            return hub;
        }

        private static void Until(Func<bool> condition)
        {
            // Polls every 50 ms up to 200 times, then settles and asserts the condition one last
            // time.
            for (var i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            AppHost.Settle();
            Assert.True(condition());
        }

        /// <summary>
        /// Runs the command on the main thread; the parameter is what a bound tap passes, such as
        /// the tapped mission.
        /// </summary>
        private static void Run(ICommand command, object parameter = null) => AppHost.OnMain(() => command.Execute(parameter));

        /// <summary>Opens the active list from the hub and a mission's detail from it.</summary>
        private MissionDetailViewModel OpenDetail(MissionsViewModel hub, string id)
        {
            Run(hub.ActiveMissionsCommand);
            // The list's view model is taken from the page's binding context.
            var list = Assert.IsType<MissionsActivePage>(Top).BindingContext as MissionsActiveViewModel;
            // Single fails if the id is missing from the list or appears twice.
            Run(list.DetailCommand, list.MissionList.Single(it => it.Id == id));
            return Assert.IsType<MissionDetailPage>(Top).ViewModel;
        }

        private static void AssertCompleted(string id)
        {
            // Doing a mission ends on its completion page, whose mission carries today's
            // registration date.
            var complete = Assert.IsType<MissionCompletePage>(Top).ViewModel;
            Assert.Equal(id, complete.Mission.Id);
            Assert.Equal(DateTime.Today, complete.Mission.Participated.RegistrationDate?.Date);
            // Done returns the tab to the hub.
            Run(complete.DoneCommand);
            Assert.IsType<MissionsPage>(Top);
        }

        [Fact]
        public void Hub_ShowsActiveMissionsAndCounts_AndOpensEachList()
        {
            var hub = OpenMissionsTab();

            var active = RestIds(1);
            var trivia = AnsweredTriviaPoints();
            // The hub shows only the first four active missions, in the data's order, in both of
            // its lists.
            Assert.Equal(active.Take(4), hub.ActiveMissionList.Select(it => it.Id));
            Assert.Equal(active.Take(4), hub.NewMissionList.Select(it => it.Id));
            // Completed counts statuses 3 and 4 plus every answered trivia; approved counts status
            // 3 plus only the trivia that earned points. Two trivia charged 0 and 50 add 2 to
            // completed and 1 to approved.
            Assert.Equal(RestIds(3, 4).Count + trivia.Count, hub.CompletedMissions);
            Assert.Equal(RestIds(3).Count + trivia.Count(it => it > 0), hub.ApprovedMissions);
            Assert.Equal(RestIds(2).Count, hub.ReviewMissions);

            // Pulled to refresh (the refresh view runs ReloadCommand): the same missions again,
            // and the indicator stops.
            AppHost.OnMain(() => hub.IsRefreshing = true);
            // Waits for the reload that setting IsRefreshing starts; the flag must be cleared once
            // it ends.
            Until(() => !hub.IsBusy);
            Assert.False(hub.IsRefreshing);
            Assert.Equal(active.Take(4), hub.ActiveMissionList.Select(it => it.Id));
            Assert.Equal(RestIds(3, 4).Count + trivia.Count, hub.CompletedMissions);

            Run(hub.ActiveMissionsCommand);
            var activeList = (MissionsListViewModel)Assert.IsType<MissionsActivePage>(Top).BindingContext;
            // The full active list holds every active REST mission and then mission 58, the
            // trivia, which is not among them.
            Assert.Equal(active.Append("58"), activeList.MissionList.Select(it => it.Id));
            // Returns to the hub before opening the next list.
            AppHost.OnMain(() => Missions.PopToRootAsync());

            Run(hub.MissionsInReviewCommand);
            var inReview = (MissionsListViewModel)Assert.IsType<MissionsInReviewPage>(Top).BindingContext;
            Assert.Equal(RestIds(2), inReview.MissionList.Select(it => it.Id));
            AppHost.OnMain(() => Missions.PopToRootAsync());

            Run(hub.MissionsCompletedCommand);
            var evaluated = (MissionsEvaluatedViewModel)Assert.IsType<MissionsEvaluatedPage>(Top).BindingContext;
            // The list's first two entries are the REST missions of statuses 3 and 4, and each
            // answered trivia adds an entry named "Trivia".
            Assert.Equal(RestIds(3, 4), evaluated.MissionList.Take(2).Select(it => it.Id));
            Assert.Equal(trivia.Count, evaluated.MissionList.Count(it => it.Name == "Trivia"));
            Assert.Equal(hub.ApprovedMissions, evaluated.ApprovedMissions);
        }

        [Fact]
        public void ActiveList_SearchesIgnoringAccents_FiltersByKind_OrdersAndCleans()
        {
            var hub = OpenMissionsTab();
            Run(hub.ActiveMissionsCommand);
            // The list's view model is a shared instance, read after the command opened its page.
            var list = MissionsActiveViewModel.Shared;

            // Upper case with no accent still finds "promoción".
            AppHost.OnMain(() => list.SearchText = "PROMOCION");
            Assert.Equal(new[] { "Recomienda la promoción" }, list.MissionList.Select(it => it.Name));
            // Clearing the search restores the list before the filter is tried.
            AppHost.OnMain(() => list.SearchText = string.Empty);

            Run(list.ShowFilterCommand);
            var filter = Assert.IsType<MissionsActiveFilterPage>(AppHost.ShownPage(app)).ViewModel;
            AppHost.OnMain(() =>
            {
                filter.Filter.Value = filter.FilterList.Single(it => it.Name == "Audio");
                filter.Order.Value = filter.OrderList.Single(it => it.Name == "Descendente (Puntos)");
            });
            Run(filter.ApplyCommand);
            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            // Only audio missions remain after the filter is applied.
            Assert.All(list.MissionList, it => Assert.Equal(Configuration.Configuration.MissionTypeAudio, it.Type.IdType));
            // Without this check, an empty list would pass Assert.All.
            Assert.NotEmpty(list.MissionList);

            Run(list.ShowFilterCommand);
            filter = Assert.IsType<MissionsActiveFilterPage>(AppHost.ShownPage(app)).ViewModel;
            // The filter page opens on the last applied choice.
            Assert.Equal("Audio", filter.Filter.Value.GetDescription());
            AppHost.OnMain(() => filter.Filter.Value = null);
            Run(filter.ApplyCommand);
            // With no kind chosen the order still applies: the whole active list sorted by points,
            // highest first.
            Assert.Equal(MisionsHolder.Shared.ActiveMissionList.OrderByDescending(it => it.Points), list.MissionList);

            Run(list.ShowFilterCommand);
            Run(((MissionsActiveFilterPage)AppHost.ShownPage(app)).ViewModel.CleanCommand);
            // Clean brings back the holder's list in its own order.
            Assert.Equal(MisionsHolder.Shared.ActiveMissionList, list.MissionList);
        }

        [Fact]
        public void EvaluatedList_FiltersUnapproved_AndOpensTheEvaluation()
        {
            var hub = OpenMissionsTab();
            Run(hub.MissionsCompletedCommand);
            var list = MissionsEvaluatedViewModel.Shared;

            Run(list.ShowFilterCommand);
            var filter = Assert.IsType<MissionsEvaluatedFilterPage>(AppHost.ShownPage(app)).ViewModel;
            AppHost.OnMain(() => filter.UnapprovedMissions = true);
            Run(filter.ApplyCommand);

            // Unapproved missions are the completed ones minus the approved ones, as the hub
            // counts them.
            Assert.Equal(hub.CompletedMissions - hub.ApprovedMissions, list.MissionList.Count);
            Assert.All(list.MissionList, it => Assert.Equal(Configuration.Configuration.MissionStatusNotApproved, it.Participated.ReviewStatus));

            var mission = list.MissionList.First();
            Run(list.DetailCommand, mission);
            // The detail holds the very mission object the list passed.
            Assert.Same(mission, Assert.IsType<MissionEvaluatedDetailPage>(Top).ViewModel.Mission);
        }

        [Fact]
        public void EvaluatedDetail_ContactLink_ShowsMyAccountsContactPage()
        {
            var hub = OpenMissionsTab();
            Run(hub.MissionsCompletedCommand);
            Run(MissionsEvaluatedViewModel.Shared.DetailCommand, MissionsEvaluatedViewModel.Shared.MissionList.First());

            Run(Assert.IsType<MissionEvaluatedDetailPage>(Top).ViewModel.GoToContactUSCommand);

            var myAccount = NavigationHolder.Shared.MyAccountNavigation;
            // The My Account tab becomes the main page's current tab: its stack's root page has
            // that tab as its parent.
            Assert.Same(myAccount.NavigationStack[0].Parent, ((MainPage)app.MainPage).CurrentPage);
            // The contact page is checked by type name only.
            Assert.Equal("ContactPage", myAccount.NavigationStack.Last().GetType().Name);
        }

        [Theory]
        [InlineData("41")]
        [InlineData("43")]
        [InlineData("44")]
        public void PhotoVideoOrFileMission_UploadsItsEvidence(string id)
        {
            // Each of these ids is an active mission that ends on the completion page after a
            // single participate command.
            var detail = OpenDetail(OpenMissionsTab(), id);

            Run(detail.ParticipateCommand);

            AssertCompleted(id);
        }

        [Fact]
        public void AudioMission_FromItsNewMissionCard_RecordsReviewsAndSends()
        {
            var hub = OpenMissionsTab();
            AppHost.OnMain(() =>
            {
                // Builds a card on the main thread with the new mission as its context and raises
                // its frame's tap, as tapping the hub's card does.
                var card = new NewMissionTemplate { BindingContext = hub.NewMissionList.Single(it => it.Id == "42") };
                ((Frame)card.Content).GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(card);
            });
            var detail = Assert.IsType<MissionDetailPage>(Top).ViewModel;

            // The first press starts recording and relabels the button; the second press stops it.
            Run(detail.ParticipateCommand);
            Assert.True(detail.IsRecording);
            Assert.Equal("DETENER GRABACIÓN", detail.ParticipateText);
            // Records for about 1.2 seconds, inside the 0.5 to 5 second range checked below.
            Thread.Sleep(1200);
            Run(detail.ParticipateCommand);

            var review = Assert.IsType<MissionAudioReviewPage>(Top).ViewModel;
            Assert.True(File.Exists(review.AudioRecorder.GetAudioFilePath()));
            Assert.InRange(review.TotalTimeRecorded, 0.5, 5);
            // The label shows whole seconds: 1.2 seconds recorded reads "00:01".
            Assert.Equal($"00:{(int)review.TotalTimeRecorded:00}", review.TimeLabelText);
            Run(review.SendCommand);

            AssertCompleted("42");
        }

        /// <summary>Opens the trivia and chooses the right answer of the first question only.</summary>
        private MissionTriviaViewModel TriviaWithFirstAnswerRight()
        {
            // Mission 58 is the trivia, whose detail button reads "RESPONDER TRIVIA".
            var detail = OpenDetail(OpenMissionsTab(), "58");
            Assert.Equal("RESPONDER TRIVIA", detail.ParticipateText);
            Run(detail.ParticipateCommand);
            var trivia = Assert.IsType<MissionTriviaPage>(Top).ViewModel;
            var first = trivia.Mission.Questions[0];
            // AnswerId is the right answer, and ChangeValue selects it as a choice on screen does.
            AppHost.OnMain(() => first.Entry.ChangeValue(first.AnswerId));
            return trivia;
        }

        [Fact]
        public void Trivia_SendsTheAnswersAndShowsThePointsWon()
        {
            var trivia = TriviaWithFirstAnswerRight();
            var second = trivia.Mission.Questions[1];
            // The second question gets the first option that is not its right answer.
            AppHost.OnMain(() => second.Entry.ChangeValue(second.Entry.Options.First(it => it.Value != second.AnswerId).Value));

            Run(trivia.SendCommand);

            var success = Assert.IsType<SuccessTriviaPage>(AppHost.ShownPage(app));
            // Only the first question was right, so the points won are its own, formatted with
            // group separators.
            Assert.Equal($"Has ganado {trivia.Mission.Questions[0].Points:#,##0} puntos.", success.FindByName<Label>("message").Text);
            // The success page's only rounded button sits in the message label's parent layout.
            AppHost.OnMain(() => ((IButtonController)((Layout<View>)success.FindByName<Label>("message").Parent)
                .Children.OfType<RoundedButton>().Single()).SendClicked());
            // Closing the result returns to the main page with the tab back on the hub.
            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            Assert.IsType<MissionsPage>(Top);
        }

        [Fact]
        public void Trivia_WithAQuestionUnanswered_IsNotSent()
        {
            var trivia = TriviaWithFirstAnswerRight();

            // The second question was left unanswered.
            Run(trivia.SendCommand);

            Assert.IsType<MainPage>(AppHost.ShownPage(app));
            Assert.IsType<MissionTriviaPage>(Top);
            // Only the unanswered question is marked, the page stays on top, and a toast asks for
            // every answer.
            Assert.False(trivia.Mission.Questions[0].Entry.ShowRequired);
            Assert.True(trivia.Mission.Questions[1].Entry.ShowRequired);
            Assert.Equal(("Trivia", "Responde todas las preguntas"), AppHost.Toast(trivia.BaseContainer));
        }
    }
}
