/*
 * Common base that lets best-score stores be assigned as inspector components.
 */
using UnityEngine;

namespace Scoring.BestScorerRegister
{
    public abstract class BaseBestScoreRegister : MonoBehaviour, IBestScorerRegister
    {
        public abstract bool GetBestScore(out int score);

        public abstract void SetBestScore(int score);
    }
}
