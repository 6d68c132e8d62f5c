using GameBehaviour.RunnerScene.Endgame;
using Scoring.LevelScorerControllers;
using UnityEngine;

namespace Scoring.BestScorerRegister
{
    /// <summary>
    /// Compares the score of the current run against the best score read at scene start, and only
    /// asks the register to store it when it beats that value.
    /// </summary>
    public class BaseBestScoreController : MonoBehaviour
    {
        #region variables

        [SerializeField]
        private BaseEndgameController endgameController;

        [SerializeField]
        private BaseBestScoreRegister bestScoreRegister;

        [SerializeField]
        private MergedLevelScorer levelScorer;

        private int previousBestScore;

        #endregion variables

        #region unity_methods

        private void Start()
        {
            // When the register reports no stored score, the previous best stays at zero, so any
            // positive score counts as a new best.
            if (bestScoreRegister.GetBestScore(out int bestScore))
            {
                previousBestScore = bestScore;
            }
            // A new best is stored when the endgame controller reports the game finished.
            endgameController.OnGameFinished += (_, _) => SetIfIsBestScore();
        }

        #endregion unity_methods

        #region public_methods

        public int GetPreviousBestScore()
        {
            return previousBestScore;
        }

        public int GetCurrentScore()
        {
            return levelScorer.GetScore();
        }

        /// <summary>
        /// The register is read again here, so a best that arrived after Start (the online one)
        /// is taken into account.
        /// </summary>
        public void SetIfIsBestScore()
        {
            bestScoreRegister.GetBestScore(out previousBestScore);
            int score = levelScorer.GetScore();

            if (score > previousBestScore)
            {
                bestScoreRegister.SetBestScore(score);
            }
        }

        #endregion public_methods
    }
}
