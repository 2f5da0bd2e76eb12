namespace Chat
{
    /// <summary>
    /// A part of the chat (model or view) that says which kind it is and hands itself out.
    /// </summary>
    public interface IChatComponent<T>
    {
        ChatComponentKind Kind { get; }
        T GetChatComponent();
    }
}
