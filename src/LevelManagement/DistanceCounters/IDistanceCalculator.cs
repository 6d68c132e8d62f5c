/*
 * Contract for how much distance a level adds per step.
 */
using UnityEngine;

namespace LevelManagement.DistanceCounters {
    public interface IDistanceCalculator {
        float GetDistIncr(Level level);
    }
}
