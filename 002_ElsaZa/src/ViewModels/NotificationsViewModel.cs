/*
 * Splits the current notifications into new and read lists, where status 5 is what the code treats
 * as read. Read reports a message to the server, updates the shared list and unread count, and
 * moves the message between the lists. Detail opens a message modally and marks it read if it was
 * not.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using bravovan.CustomerArea.Request;
using bravovan.CustomerArea.Response;
using ElsaZa.Models.Notifications;
using ElsaZa.Views;
using WSClient;
using WSClient.Model;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElsaZa.ViewModels
{
    public class NotificationsViewModel : BaseViewModel
    {
        public ObservableCollection<MessageSend> NewNotifications { get; set; }
        public ObservableCollection<MessageSend> ReadNotifications { get; set; }

        public Command DetailCommand { get; }
        public Command ReadCommand { get; }

        public NotificationsViewModel()
        {
            NewNotifications = new ObservableCollection<MessageSend>();
            ReadNotifications = new ObservableCollection<MessageSend>();

            DetailCommand = new Command<MessageSend>((MessageSend p) => { Detail(p); });
            ReadCommand = new Command<MessageSend>((MessageSend p) => { Read(p); });
            // The split runs once, so later changes to the shared list show up here only if they
            // pass through Read.
            GetNotifications();
        }

        private void GetNotifications()
        {
            var notifications = NotificationsList.Current.Notifications;

            foreach (var i in notifications)
            {
                if (i.Status == 5)
                {
                    ReadNotifications.Add(i);
                }
                else
                {
                    NewNotifications.Add(i);
                }
            }
        }

        public async void Read(MessageSend messageSend)
        {
            // The server call is awaited first; if it throws, the local status and both lists stay
            // unchanged.
            await new ReadPushRQ()
            {
                Session = await TokenResource.Instance.CustomerArea(),
                IdMessage = messageSend.Id
            }.Send();

            messageSend.Status = 5;
            var index = NotificationsList.Current.Notifications.IndexOf(messageSend);
            NotificationsList.Current.Notifications[index] = messageSend;

            // With statuses 5, 1 and 3, reading the status-1 message leaves one unread, so
            // NumberNotifications becomes 1.
            NotificationsList.Current.NumberNotifications = NotificationsList.Current.Notifications.Count(it => it.Status != 5);

            ReadNotifications.Add(messageSend);
            NewNotifications.Remove(messageSend);
        }

        private async void Detail(MessageSend notification)
        {
            var page = new NotificationDetailPage();
            page.ViewModel.Notification = notification;
            await Application.Current.MainPage.Navigation.PushModalAsync(page, true);
            // The status is checked after the modal push completes, so an already read message is
            // not sent again.
            if (notification.Status != 5)
            {
                Read(notification);
            }
        }
    }
}
