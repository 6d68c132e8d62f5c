/*
 * Declares a frame source that yields frames through an enumerator and raises events when the
 * frame changes and when the next level is reached. It also exposes a loaded flag.
 */
using System;
using System.Collections.Generic;
using Environment.ImageSources;
using Environment.ProgressEvents;
using LevelManagement;

namespace Environment.FrameReaders
{
    interface IFrameReader
    {
        IEnumerator<Frame> GetFrameEnumerator();
        event EventHandler<Level> OnNextLevelReached;
        event EventHandler<LevelFrameProgressArgs> OnFrameChanged;
        bool IsLoaded { get; }
    }
}
