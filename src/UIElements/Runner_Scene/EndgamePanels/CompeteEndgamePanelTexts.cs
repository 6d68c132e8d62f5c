/*
 * Adds the merged level score to the base distance text on each RefreshUI, after the base class
 * has written the distance.
 */
using Scoring.LevelScorerControllers;
using TMPro;
using UnityEngine;

namespace UIElements.Runner_Scene.EndgamePanels
{
    public class CompeteEndgamePanelTexts : BaseEndgamePanelTexts
    {
        [Header("Controllers")]
        [SerializeField]
        private MergedLevelScorer levelScorer;

        [SerializeField]
        private TextMeshProUGUI scoreText;

        public override void RefreshUI()
        {
            base.RefreshUI();

            float score = levelScorer.GetScore();
            // The float uses default formatting, for example "Score: 1250".
            scoreText.text = string.Format("Score: {0}", score);
        }
    }
}
