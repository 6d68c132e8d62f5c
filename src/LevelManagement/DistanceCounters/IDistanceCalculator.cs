using UnityEngine;

namespace LevelManagement.DistanceCounters {
    public interface IDistanceCalculator {
        /// <summary>
        /// Distance gained per displayed frame for the given level.
        /// </summary>
        float GetDistIncr(Level level);
    }
}
