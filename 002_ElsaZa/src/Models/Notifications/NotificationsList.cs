using System.Collections.Generic;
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
    }
}
