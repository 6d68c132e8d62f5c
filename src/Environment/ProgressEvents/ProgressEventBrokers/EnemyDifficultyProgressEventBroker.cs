/*
 * Broker routing progress to enemy difficulty triggers, read from an
 * EnemyDifficultyTriggerDictionary asset set in the inspector.
 */
using Environment.ProgressEvents.Triggers;
using Environment.ProgressEvents.TriggerDictionaries;
using UnityEngine;

namespace Environment.ProgressEvents.ProgressEventBrokers
{
    public class EnemyDifficultyProgressEventBroker : ProgressEventBroker<EnemyDifficultyProgressTriggerEventArgs>
    {
        [SerializeField] private EnemyDifficultyTriggerDictionary triggerDictionary;

        public override TriggerDictionary<EnemyDifficultyProgressTriggerEventArgs> CastDict()
        {
            return triggerDictionary;
        }
    }
}
