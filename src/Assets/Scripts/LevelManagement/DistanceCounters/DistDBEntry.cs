/*
 * Serializable pairing of a level with the distance, in meters, added each frame.
 */
using UnityEngine;

namespace Assets.Scripts.LevelManagement.DistanceCounters
{
    [System.Serializable]
    public class DistDBEntry
    {
        public global::LevelManagement.Level level;
        [Header("Meters per Frame")]
        public float distIncrPerFrame;
    }
}
