/*
 * Single shared holder of the scoring rates: the first instance to wake becomes Instance and
 * survives scene loads, exposing inspector-set points per frame (0 to 10) and per killed enemy (0
 * to 200).
 */
using UnityEngine;

namespace Scoring.Managers
{
    /// <summary>
    /// Manager of the score
    /// </summary>
    public class ScoringManager : MonoBehaviour
    {
        /// <summary>
        /// Instance
        /// </summary>
        public static ScoringManager Instance { get; private set; }
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                // A later copy only disables this component and stays in the scene, while Instance
                // keeps the first one.
                enabled = false;
            }
        }

        [SerializeField] [Header("Points per frame")]
        [Range(0, 10)]
        private int pointsPerFrame;
        public int PointsPerFrame { get => pointsPerFrame; }

        [SerializeField] [Header("Points per enemy")]
        [Range(0, 200)]
        private int pointsPerKilledEnemy;
        public int PointsPerKilledEnemy { get => pointsPerKilledEnemy; }
    }
}
