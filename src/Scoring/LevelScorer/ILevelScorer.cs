/*
 * Declares a way to read the current score and an event carrying the updated int score.
 */
using System;

namespace Scoring.LevelScorer
{
    public interface ILevelScorer
    {
        int GetScore();

        event EventHandler<int> OnScoreUpdated;
    }
}
