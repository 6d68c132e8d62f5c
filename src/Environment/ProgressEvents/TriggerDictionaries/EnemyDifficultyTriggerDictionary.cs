/*
 * Inspector-created asset holding progress windows and enemy difficulty triggers for a difficulty
 * broker.
 */
using Environment.ProgressEvents.Triggers;
using UnityEngine;

namespace Environment.ProgressEvents.TriggerDictionaries
{
    [CreateAssetMenu(fileName = "New Enemy Difficulty Trigger Dictionary",
        menuName = "ScriptableObjects/Trigger Dicts/Enemy Difficulty Trigger Dict")]
    public class EnemyDifficultyTriggerDictionary : TriggerDictionary<EnemyDifficultyProgressTriggerEventArgs>
    {
    }
}
