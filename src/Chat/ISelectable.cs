using System;

namespace Chat
{
    /// <summary>
    /// An item the user can pick; OnSelected raises Selected with the item itself.
    /// </summary>
    public interface ISelectable<T>
    {
        event Action<T> Selected;
        void OnSelected();
    }
}
