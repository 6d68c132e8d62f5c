/*
 * Links listening windows to the triggers emitted while any of those windows matches the current
 * frame.
 */
using System;
using System.Collections.Generic;
using Environment.ProgressEvents.Triggers;
using UnityEngine;

namespace Environment.ProgressEvents
{
    [Serializable]
    public class ProgressTriggerPair<T> where T : TriggerEvent
    {
        [SerializeField] public List<ProgressListenArgs> listenArgs = new List<ProgressListenArgs>();
        [SerializeField] public List<T> triggers = new List<T>();
    }
}
