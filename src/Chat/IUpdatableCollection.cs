using System;
using System.Collections.Generic;

namespace Chat
{
    /// <summary>
    /// A collection that announces its whole new content each time it changes.
    /// </summary>
    public interface IUpdatableCollection<T>
    {
        event Action<IEnumerable<T>> CollectionUpdated;
    }
}
