/*
 * Holds one notification for a detail page; callers assign Notification after construction, and
 * each change notifies bindings.
 */
using WSClient.Model;

namespace ElsaZa.ViewModels
{
    public class NotificationDetailViewModel : BaseViewModel
    {
        private MessageSend notification;

        public MessageSend Notification
        {
            get { return notification; }
            set { SetProperty(ref notification, value); }
        }

        public NotificationDetailViewModel()
        {
        }
    }
}
