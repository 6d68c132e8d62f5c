using System.Collections.Generic;
using UnityEngine;

namespace Abstraction
{
    /// <summary>
    /// Fills and clears a content view with Unity objects of type T.
    /// </summary>
    public interface IContentController<T> where T : Object
    {
        void AddItemToContent(T item);
        void AddItemsToContent(IEnumerable<T> items);
        void ClearContent();
    }
}
