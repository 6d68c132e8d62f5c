using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.PlayerLoop;

namespace Scoring.LevelScorerControllers
{
    /// <summary>
    /// Merging scorers to 1
    /// </summary>
    public class MergedLevelScorer : BaseMonoLevelScorer
    {
        /// <summary>
        /// Its score is always recomputed as the sum of all listed scorers.
        /// </summary>
        [SerializeField]
        private List<BaseMonoLevelScorer> levelScorers;

        /// <summary>
        /// Subscribes in OnEnable and unsubscribes in OnDisable, so a disabled scorer does not
        /// update and a re-enabled one holds a single subscription.
        /// </summary>
        private void OnEnable()
        {
            foreach (var item in levelScorers)
            {
                item.OnScoreUpdated += UpdateScore;
            }
        }

        private void OnDisable()
        {
            foreach (var item in levelScorers)
            {
                item.OnScoreUpdated -= UpdateScore;
            }
        }

        /// <summary>
        /// Recomputes the full sum rather than using the delta, so the total stays correct
        /// whichever scorer changed.
        /// </summary>
        private void UpdateScore(object sender, int e)
        {
            Score = levelScorers.Sum(x => x.GetScore());
        }
    }
}
