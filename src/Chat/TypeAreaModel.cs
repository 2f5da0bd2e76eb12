/*
 * Model component for text input. It registers under TypeArea, holds the current text, and its
 * GetChatComponent returns the instance itself.
 */
namespace Chat
{
    /// <summary>
    /// Component that handle text input
    /// </summary>
    public class TypeAreaModel : ChatModelComponent
    {
        public override ChatComponentKind Kind
        {
            get { return ChatComponentKind.TypeArea; }
        }

        public string Text { get; set; }

        public override ChatModelComponent GetChatComponent()
        {
            return this;
        }
    }
}
