using System;
using System.Collections.Generic;

namespace Chat
{
    /// <summary>
    /// A list of message objects the user can pick from (templates, emoji); a pick comes out as ItemSelected.
    /// </summary>
    public interface ISelectableMessageObjects<T>
    {
        IEnumerable<T> Items { get; }
        event Action<T> ItemSelected;
        void SelectItem(int index);
    }
}
