/*
 * Trigger naming the enemy objects to use while its window is active. Equals requires the same
 * runtime type and compares the lists position by position through GetHashCode, so the same
 * enemies in another order are unequal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Environment.ProgressEvents.Triggers
{
    [Serializable]
    public class EnemyProgressTriggerEventArgs : TriggerEvent
    {
        [SerializeField] public List<GameObject> enemies = new List<GameObject>();

        public override bool Equals(TriggerEvent obj)
        {
            if (obj == null || GetType() != obj.GetType()) return false;

            var otherTrigger = (EnemyProgressTriggerEventArgs) obj;
            if (enemies.Count != otherTrigger.enemies.Count) return false;

            for (var i = 0; i < enemies.Count; i++)
                if (enemies[i].GetHashCode() != otherTrigger.enemies[i].GetHashCode())
                    return false;

            return true;
        }
    }
}
