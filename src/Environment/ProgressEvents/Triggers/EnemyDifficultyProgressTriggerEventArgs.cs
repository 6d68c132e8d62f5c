/*
 * Trigger carrying enemy spawn settings: a range of appear times and two speeds. Equals matches
 * any trigger of this type or a subclass whose four fields are exactly equal. The router uses this
 * to decide whether the active triggers changed. ToString lists the four values.
 */
using System;
using UnityEngine;

namespace Environment.ProgressEvents.Triggers
{
    [Serializable]
    public class EnemyDifficultyProgressTriggerEventArgs : TriggerEvent
    {
        [SerializeField] public float minAppearTime = 1.5f;
        [SerializeField] public float maxAppearTime = 3f;
        [SerializeField] public float leftSpeed = 150f;
        [SerializeField] public float rightSpeed = 600f;

        public override bool Equals(TriggerEvent other)
        {
            if (other == null) return false;

            var otherTrigger = other as EnemyDifficultyProgressTriggerEventArgs;
            if (otherTrigger == null) return false;

            // This is an exact float comparison, so 1.5 and 1.5000001 differ.
            return minAppearTime == otherTrigger.minAppearTime && maxAppearTime == otherTrigger.maxAppearTime &&
                   leftSpeed == otherTrigger.leftSpeed && rightSpeed == otherTrigger.rightSpeed;
        }
        
        public override string ToString()
        {
            return $"Min appear time: {minAppearTime} -  Max appear time: {maxAppearTime} - " +
                   $"Left speed: {leftSpeed} - Right speed: {rightSpeed}";
        }
    }
}
