/*
 * Keeps a level's integer score, readable through GetScore, and raises OnScoreUpdated with the new
 * total whenever a subclass changes it.
 */
using Scoring.LevelScorer;
using System;
using UnityEngine;

namespace Scoring.LevelScorerControllers
{
    /// <summary>
    /// Base class for all level scorers
    /// </summary>
    public abstract class BaseMonoLevelScorer : MonoBehaviour, ILevelScorer
    {
        private int score;
        protected int Score
        {
            get => score;
            set
            {
                // Assigning the same value raises no event, so adding zero notifies nobody.
                if (score == value) return;
                score = value;
                OnScoreUpdated?.Invoke(this, value);
            }
        }

        public event EventHandler<int> OnScoreUpdated;

        public int GetScore()
        {
            return Score;
        }
    }
}
