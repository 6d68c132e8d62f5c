/*
 * Inspector-created asset holding progress windows and enemy triggers for an enemy progress
 * broker.
 */
using Environment.ProgressEvents.Triggers;
using UnityEngine;

namespace Environment.ProgressEvents.TriggerDictionaries
{
    [CreateAssetMenu(fileName = "New Enemy Progress Trigger Dictionary",
        menuName = "ScriptableObjects/Trigger Dicts/Enemy Progress Trigger Dict")]
    public class EnemyProgressTriggerDictionary : TriggerDictionary<EnemyProgressTriggerEventArgs>
    {
    }
}
