using System.Collections.Generic;

namespace ElsaZa.Models
{
    /// <summary>
    /// Messages left by one screen for the next one to show (e.g. "Closed" when the session ended,
    /// which the login page turns into its expiry toast).
    /// </summary>
    public class MessageStack
    {
        public static MessageStack Shared { get; } = new MessageStack();

        private readonly Stack<string> _messages = new Stack<string>();

        private MessageStack() { }

        public void Put(string message)
        {
            lock (_messages)
            {
                _messages.Push(message);
            }
        }

        public bool IsEmpty()
        {
            lock (_messages)
            {
                return _messages.Count == 0;
            }
        }

        public string Pop()
        {
            lock (_messages)
            {
                return _messages.Count == 0 ? null : _messages.Pop();
            }
        }
    }
}
