using System;

namespace Chat
{
    /// <summary>
    /// Gathers the content of an outgoing message and raises NewMessageToSend when it is sent.
    /// </summary>
    public interface IMessageSender
    {
        event Action<Message> NewMessageToSend;
        void AddContent(MessageContentObject content);
        void SendMessage(int id, string name);
    }
}
