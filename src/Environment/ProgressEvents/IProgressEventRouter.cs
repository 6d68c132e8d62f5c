/*
 * Declares routing of level frame progress arguments into lists of trigger events of type T,
 * delivered through RoutedEvent.
 */
using System;
using System.Collections.Generic;
using Environment.ProgressEvents.Triggers;

namespace Environment.ProgressEvents
{
    public interface IProgressEventRouter<T> where T : TriggerEvent
    {
        void Route(LevelFrameProgressArgs args);
        event EventHandler<IList<T>> RoutedEvent;
    }
}
