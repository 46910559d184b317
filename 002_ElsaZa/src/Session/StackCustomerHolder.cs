using System.Collections.Generic;
using ElsaZa.Models.Profile;

namespace ElsaZa.Session
{
    /// <summary>
    /// What a super user leaves while acting as one of their clients: their profile and their
    /// customer-area session, put back when the client's session ends.
    /// </summary>
    public class StackCustomerHolder
    {
        public static StackCustomerHolder Shared { get; } = new StackCustomerHolder();

        private StackCustomerHolder() { }

        public Stack<CustomerProfile> CustomerStack { get; } = new Stack<CustomerProfile>();
        public Stack<string> TokenStack { get; } = new Stack<string>();
    }
}
