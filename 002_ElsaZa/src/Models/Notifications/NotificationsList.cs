using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using bravovan.CustomerArea.Request;
using WSClient;
using WSClient.Model;

namespace ElsaZa.Models.Notifications
{
    /// <summary>
    /// The customer's push messages and the count of unread ones that the bell in BaseLayout shows.
    /// </summary>
    public class NotificationsList : BaseNotificationChangedModel
    {
        public static NotificationsList Current { get; } = new NotificationsList();

        private NotificationsList() { }

        public IList<MessageSend> Notifications { get; set; } = new List<MessageSend>();

        private int numberNotifications;
        public int NumberNotifications
        {
            get => numberNotifications;
            set
            {
                numberNotifications = value;
                OnPropertyChanged(nameof(NumberNotifications));
            }
        }

        /// <summary>
        /// Reads the messages sent to the customer in the last three months and counts the unread
        /// ones (status 5 is read). A failed read leaves the list as it was.
        /// </summary>
        public async Task Search()
        {
            var response = await new GetMessageSendPushRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                DateFrom = DateTime.Today.AddMonths(-3),
                DateTo = DateTime.Today.AddDays(1)
            }.Send();
            if (response.Success)
            {
                Notifications = response.MessageSendList;
                NumberNotifications = Notifications.Count(it => it.Status != 5);
            }
        }
    }
}
