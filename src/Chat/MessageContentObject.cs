namespace Chat
{
    /// <summary>
    /// Base class that describes elements of messages in the list
    /// </summary>
    public class MessageContentObject
    {
    }
}
