// Stand-in for the OneSignalSDK.Xamarin package (push notifications), which no registry serves.
// There is no push service here: starting it does nothing and the user's answer to the prompt is
// "no".
using System.Threading.Tasks;

namespace OneSignalSDK.Xamarin
{
    public class OneSignal
    {
        public static OneSignal Default { get; } = new OneSignal();

        public void Initialize(string appId)
        {
        }

        public Task<bool> PromptForPushNotificationsWithUserResponse()
        {
            return Task.FromResult(false);
        }
    }
}
