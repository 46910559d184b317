/*
 * Checks the notification bell: the unread count read when the session starts, the list the header
 * command opens, split into new and read messages, and what opening one message changes. The
 * constructor installs, logs in and launches a second time, as AccountTab.Open does, but keeps
 * only the app, because the bell is reached from the main page's header and not from the account
 * tab.
 */
using ElsaZa.Models.Notifications;
using ElsaZa.Session;
using ElsaZa.ViewModels;
using ElsaZa.Views;

namespace ElsaZa.Tests.MyAccount
{
    /// <summary>
    /// The bell: the messages the session start reads (GetMessageSendPush), the list it opens, a
    /// message opened and marked read (ReadPush) and the unread count going down.
    /// </summary>
    public class NotificationsTests : IClassFixture<StandInFixture>
    {
        private readonly global::ElsaZa.App app;

        public NotificationsTests(StandInFixture server)
        {
            AppHost.Install();
            AppHost.Launch(server.BaseUrl);
            AppHost.OnMainAsync(() => Principal.Shared.SetToken("maria.lopez", "Lideres2026")).Wait();
            app = AppHost.Launch(server.BaseUrl);
        }

        [Fact]
        public void Bell_OpensMessages_AndOpeningOneMarksItRead()
        {
            // data/soap/customerArea/GetMessageSendPush.xml: 15501 and 15478 unread, 15402 read.
            Assert.Equal(2, NotificationsList.Current.NumberNotifications);

            // The main page's binding context is the base view model that carries the header
            // commands, the bell among them.
            var header = (BaseViewModel)app.MainPage.BindingContext;
            AppHost.OnMain(() => header.GoToNotificationCommand.Execute(null));

            var list = Assert.IsType<NotificationsPage>(AppHost.ShownPage(app)).ViewModel;
            Assert.Equal(new long[] { 15501, 15478 }, list.NewNotifications.Select(it => it.Id));
            Assert.Equal(new long[] { 15402 }, list.ReadNotifications.Select(it => it.Id));

            // The first new message is 15501, so opening it should leave 15478 as the only new
            // one.
            var message = list.NewNotifications[0];
            AppHost.OnMain(() => list.DetailCommand.Execute(message));

            var detail = Assert.IsType<NotificationDetailPage>(AppHost.ShownPage(app));
            Assert.Equal("¡Nueva trivia disponible!", detail.ViewModel.Notification.Subject);
            // Opening the detail marks the message read at once: its Status becomes 5, the count
            // goes from 2 to 1, and the same object moves from NewNotifications to
            // ReadNotifications, all checked with no wait after the detail page shows.
            Assert.Equal(5, message.Status);
            Assert.Equal(1, NotificationsList.Current.NumberNotifications);
            Assert.Equal(new long[] { 15478 }, list.NewNotifications.Select(it => it.Id));
            Assert.Contains(message, list.ReadNotifications);
        }
    }
}
