/*
 * Broker routing progress to enemy triggers, read from an EnemyProgressTriggerDictionary asset set
 * in the inspector.
 */
using Environment.ProgressEvents.Triggers;
using Environment.ProgressEvents.TriggerDictionaries;
using UnityEngine;

namespace Environment.ProgressEvents.ProgressEventBrokers
{
    public class EnemyProgressEventBroker : ProgressEventBroker<EnemyProgressTriggerEventArgs>
    {
        [SerializeField] private EnemyProgressTriggerDictionary triggerDictionary;

        public override TriggerDictionary<EnemyProgressTriggerEventArgs> CastDict()
        {
            return triggerDictionary;
        }
    }
}
