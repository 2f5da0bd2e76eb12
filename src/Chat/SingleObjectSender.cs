using System;
using Utility;

namespace Chat
{
    /// <summary>
    /// Represents sender that sends message, which consists of single content item
    /// </summary>
    public class SingleObjectSender : IMessageSender
    {
        /// <summary>
        /// Invokes when send message
        /// </summary>
        public event Action<Message> NewMessageToSend;

        MessageContentObject content;

        /// <summary>
        /// Only the latest content is kept; each call replaces the previous one.
        /// </summary>
        public void AddContent(MessageContentObject content)
        {
            this.content = content;
        }

        /// <summary>
        /// Отправка сообщения игроку
        /// </summary>
        public void SendMessage(int id, string name)
        {
            if (content == null)
                return;
            var message = new Message(new SelfPlayerSender(), Utility.Utility.Yield(content));
            Utility.Utility.SafeInvoke(NewMessageToSend, message);
        }
    }
}
