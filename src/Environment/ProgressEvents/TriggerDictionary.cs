/*
 * Asset listing window-trigger pairs that a Router scans in list order on every progress update.
 */
using System.Collections.Generic;
using Environment.ProgressEvents.Triggers;
using UnityEngine;

namespace Environment.ProgressEvents
{
    public class TriggerDictionary<T> : ScriptableObject where T : TriggerEvent
    {
        [SerializeField] public List<ProgressTriggerPair<T>> triggerPair = new List<ProgressTriggerPair<T>>();
    }
}
