/*
 * Uses the database register while it is working and falls back to the PlayerPrefs one otherwise,
 * for reads and writes alike.
 */
using UnityEngine;

namespace Scoring.BestScorerRegister
{
    public class MixedBestScoreRegister : BaseBestScoreRegister
    {
        [SerializeField]
        private PlayerPrefBestScorerRegister playerPrefsBestScoreRegister;

        [SerializeField]
        private DBBestScorerRegister dbBestScoreRegister;

        public override bool GetBestScore(out int score)
        {
            // IsWorking starts true and turns false only in the database register's Start, so
            // earlier reads go to the database register and get false with score 0.
            if (dbBestScoreRegister.IsWorking)
            {
                return dbBestScoreRegister.GetBestScore(out score);
            }
            else
            {
                return playerPrefsBestScoreRegister.GetBestScore(out score);
            }
        }

        public override void SetBestScore(int score)
        {
            if (dbBestScoreRegister.IsWorking)
            {
                dbBestScoreRegister.SetBestScore(score);
            }
            else
            {
                playerPrefsBestScoreRegister.SetBestScore(score);
            }
        }
    }
}
