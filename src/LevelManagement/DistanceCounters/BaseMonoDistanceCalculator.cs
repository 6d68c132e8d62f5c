/*
 * MonoBehaviour base for distance calculators that live on scene objects.
 */
using LevelManagement.DistanceCounters;
using UnityEngine;

namespace LevelManagement.DistanceCounters {
    public abstract class BaseMonoDistanceCalculator : MonoBehaviour, IDistanceCalculator {
        public abstract float GetDistIncr(Level level);
    }
}
