namespace Chat
{
    /// <summary>
    /// The chat's data: the local player and the model parts by kind.
    /// </summary>
    public interface IChatModel
    {
        int PlayerId { get; set; }
        string PlayerName { get; set; }

        ChatModelComponent FindComponent(ChatComponentKind kind);

        TypeAreaModel TypeArea { get; }
        ChatHistoryModel History { get; }
        MessageTemplates MessageTemplates { get; }
    }
}
