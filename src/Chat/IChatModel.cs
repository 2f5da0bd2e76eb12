namespace Chat
{
    /// <summary>
    /// The chat's data: the local player and the model parts by kind.
    /// </summary>
    public interface IChatModel
    {
        int PlayerId { get; }
        string PlayerName { get; }

        TypeAreaModel TypeArea { get; }
        ChatHistoryModel History { get; }
        MessageTemplates MessageTemplates { get; }
    }
}
