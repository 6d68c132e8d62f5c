using System;

namespace Abstraction
{
    /// <summary>
    /// IsLoaded can be read directly, and OnLoaded signals when loading completes.
    /// </summary>
    public interface ILoadable
    {
        event EventHandler OnLoaded;
        bool IsLoaded { get; }
    }
}
