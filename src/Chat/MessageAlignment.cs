namespace Chat
{
    /// <summary>
    /// Side of the history list a message view is placed on.
    /// </summary>
    public enum MessageAlignment
    {
        Left,
        Right
    }
}
