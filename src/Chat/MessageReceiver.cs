using System;

namespace Chat
{
    /// <summary>
    /// Default realization of IMessageReceiver interface 
    /// Receiving mesages from outside 
    /// </summary>
    public class MessageReceiver : IMessageReceiver
    {
        /// <summary>
        /// Raised when new message is received
        /// </summary>
        public event Action<Message> MessageReceived;

        /// <summary>
        /// Entry point for messages arriving from outside the chat.
        /// </summary>
        public void OnMessageReceived(Message message)
        {
            Utility.Utility.SafeInvoke(MessageReceived, message);
        }
    }
}
