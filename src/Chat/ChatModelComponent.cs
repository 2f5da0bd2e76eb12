namespace Chat
{
    /// <summary>
    /// Base for the model parts of the chat (type area, history, templates); ChatModel keeps them by kind.
    /// </summary>
    public abstract class ChatModelComponent : IChatComponent<ChatModelComponent>
    {
        public abstract ChatComponentKind Kind { get; }
        public abstract ChatModelComponent GetChatComponent();
    }
}
