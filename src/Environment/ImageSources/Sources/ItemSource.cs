namespace Environment.ImageSources.Sources
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Represents an item source
    /// </summary>
    /// <typeparam name="T">The type of the items of the item source.</typeparam>
    public abstract class ItemSource<T> : ScriptableObject
    {
        /// <summary>
        /// Gets the enumerator of items
        /// </summary>
        public abstract IEnumerable<T> GetItems();

        /// <summary>
        /// Count of items, which callers use as a level's total number of frames.
        /// </summary>
        public abstract int GetNumberOFItems();
    }
}
