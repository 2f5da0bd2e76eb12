/*
 * Keeps the chat's messages in arrival order and tells listeners of each addition and each
 * clearing, so a view can follow the list without rereading it.
 */
using System;
using System.Collections.Generic;

namespace Chat
{
    /// <summary>
    /// The messages shown in the chat, oldest first.
    /// </summary>
    public class ChatHistoryModel : ChatModelComponent
    {
        private readonly List<Message> _messages = new List<Message>();

        public override ChatComponentKind Kind
        {
            get { return ChatComponentKind.ChatHistory; }
        }

        public override ChatModelComponent GetChatComponent()
        {
            return this;
        }

        public IEnumerable<Message> Messages { get { return _messages; } }

        public event Action<Message> MessageAdded;

        public event Action Cleared;

        public void AddMessage(Message message)
        {
            _messages.Add(message);
            // Listeners hear of a message only after it is stored, so reading Messages inside the
            // handler already includes it.
            if (MessageAdded != null)
                MessageAdded(message);
        }

        public void Clear()
        {
            _messages.Clear();
            if (Cleared != null)
                Cleared();
        }
    }
}
