/*
 * Singleton that lets other code react to a customer-area login and to a session close by
 * attaching handlers to its two public delegates.
 */
using System;
using System.Threading.Tasks;
using WSClient.Common;

namespace WSClient.Services
{
    public class LoginService
    {
        public AsyncEvent<EventArgs> CustomerLogin;
        public EventHandler CloseSessionEvent;

        /// <summary>
        /// The private constructor leaves Instance as the only object, so every handler is attached
        /// to that one instance.
        /// </summary>
        private LoginService() { }

        public static LoginService Instance { get; } = new LoginService();

        /// <summary>
        /// When no handler is set, nothing is invoked.
        /// </summary>
        public async Task LoginCustomerArea()
        {
            var handler = CustomerLogin;
            if (handler != null)
                await handler.InvokeAsync(this, EventArgs.Empty);
        }

        public void CloseSession()
        {
            CloseSessionEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
