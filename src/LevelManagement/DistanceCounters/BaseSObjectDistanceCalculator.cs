/*
 * ScriptableObject base for distance calculators stored as assets.
 */
using LevelManagement.DistanceCounters;
using UnityEngine;

namespace LevelManagement.DistanceCounters {
    public abstract class BaseSObjectDistanceCalculator : ScriptableObject, IDistanceCalculator {
        public abstract float GetDistIncr(Level level);
    }
}
