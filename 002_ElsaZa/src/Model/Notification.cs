/*
 * Wraps a sent message for a notification list and picks its highlight color from the message's
 * status, using the app's shared color resources.
 */
using ElsaZa.Models;
using Xamarin.Forms;
using WSClient.Model;
using ElsaZa.Helpers.Constants;

namespace ElsaZa.Model
{
    public class Notification : BaseNotificationChangedModel
    {
        public MessageSend Message { get; set; }
        public Notification()
        {
        }
        public Color ReadyToRedeemColor {
            get
            {
                // Any status other than Processed gets the Primary color; processed messages get
                // Gray3.
                if(Message.Status != (int)MessageStatus.Processed)
                {
                    Application.Current.Resources.TryGetValue("Primary", out object mainColor);
                    return (Color)mainColor;
                }
                Application.Current.Resources.TryGetValue("Gray3", out object secondaryColor);
                return (Color)secondaryColor;
            }
        }
    }
}
