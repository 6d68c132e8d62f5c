/*
 * Keeps the best score as an int in PlayerPrefs.
 */
using UnityEngine;

namespace Scoring.BestScorerRegister
{
    public class PlayerPrefBestScorerRegister : BaseBestScoreRegister
    {
        private const string BEST_SCORE_PLAYER_PREF_NAME = "BEST_SCORE_PLAYER_PREF_NAME";

        public override bool GetBestScore(out int score)
        {
            if (PlayerPrefs.HasKey(BEST_SCORE_PLAYER_PREF_NAME))
            {
                score = PlayerPrefs.GetInt(BEST_SCORE_PLAYER_PREF_NAME);
                return true;
            }
            
            // With no stored value, the result is 0 and false.
            score = 0;
            return false;
        }

        public override void SetBestScore(int score)
        {
            // Overwrites without comparing; callers such as BaseBestScoreController do the
            // comparison first.
            PlayerPrefs.SetInt(BEST_SCORE_PLAYER_PREF_NAME, score);
        }
    }
}
