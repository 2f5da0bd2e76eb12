using System;

namespace Chat
{
    /// <summary>
    /// The chat's UI as the controller sees it.
    /// </summary>
    public interface IChatView
    {
        event Action ShowClicked;
        event Action HideClicked;
        event Action<bool> ChatActivityChanged;
        event Action<bool> VisibilityChanged;

        bool ChatActive { get; set; }
        bool IsShown { get; set; }

        ChatViewComponent FindViewComponent(ChatComponentKind kind);
    }
}
