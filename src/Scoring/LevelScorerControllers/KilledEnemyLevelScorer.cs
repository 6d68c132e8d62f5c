/*
 * Keeps a score that grows only through calls to AddScore; at Start it logs an error and disables
 * its own component when no ScoringManager instance exists.
 */
using UnityEngine;
using UnityEngine.PlayerLoop;
using Scoring.Managers;

namespace Scoring.LevelScorerControllers
{
    /// <summary>
    /// Scorer for killed enemies
    /// </summary>
    public class KilledEnemyLevelScorer : BaseMonoLevelScorer
    {
        private void Start()
        {
            if (ScoringManager.Instance == null)
            {
                Debug.LogError(name + " - No instance of ScoringManager found");
                enabled = false;
            }
        }

        public void AddScore(int scoreToAdd)
        {
            Score += scoreToAdd;
        }
    }
}
