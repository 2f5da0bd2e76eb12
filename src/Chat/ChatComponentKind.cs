namespace Chat
{
    /// <summary>
    /// The parts of the chat; a model part and a view part of the same kind belong together.
    /// </summary>
    public enum ChatComponentKind
    {
        ChatHistory,
        MessageTemplates,
        TypeArea
    }
}
