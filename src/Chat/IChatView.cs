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

        bool IsShown { set; }

        ChatViewComponent FindViewComponent(ChatComponentKind kind);
    }
}
