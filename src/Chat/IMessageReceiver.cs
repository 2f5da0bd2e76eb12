using System;

namespace Chat
{
    /// <summary>
    /// Raises MessageReceived for each message that arrives from outside the chat.
    /// </summary>
    public interface IMessageReceiver
    {
        event Action<Message> MessageReceived;
    }
}
