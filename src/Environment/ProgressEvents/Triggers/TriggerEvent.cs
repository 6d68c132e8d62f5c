/*
 * Base for routed triggers; Router compares them with this Equals.
 */
using System;

namespace Environment.ProgressEvents.Triggers
{
    public abstract class TriggerEvent : IEquatable<TriggerEvent>
    {
        public abstract bool Equals(TriggerEvent other);
    }
}
