using System.Collections.Generic;

namespace Chat
{
    /// <summary>
    /// Holds the local player's id and name and one model part per kind.
    /// </summary>
    public class ChatModel : IChatModel
    {
        private readonly Dictionary<ChatComponentKind, ChatModelComponent> _components =
            new Dictionary<ChatComponentKind, ChatModelComponent>();

        public int PlayerId { get; set; }

        public string PlayerName { get; set; }

        /// <summary>
        /// A second part of the same kind replaces the first.
        /// </summary>
        public void AddComponent(ChatModelComponent component)
        {
            _components[component.Kind] = component.GetChatComponent();
        }

        /// <summary>
        /// Returns null when no part of that kind was added.
        /// </summary>
        public ChatModelComponent FindComponent(ChatComponentKind kind)
        {
            ChatModelComponent component;
            _components.TryGetValue(kind, out component);
            return component;
        }

        public TypeAreaModel TypeArea
        {
            get { return FindComponent(ChatComponentKind.TypeArea) as TypeAreaModel; }
        }

        public ChatHistoryModel History
        {
            get { return FindComponent(ChatComponentKind.ChatHistory) as ChatHistoryModel; }
        }

        public MessageTemplates MessageTemplates
        {
            get { return FindComponent(ChatComponentKind.MessageTemplates) as MessageTemplates; }
        }
    }
}
