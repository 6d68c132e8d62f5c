/*
 * Compete-mode endgame panel that, on top of the base panel, refreshes the best-score texts when
 * shown and fades in the total score text.
 */
using Assets.Scripts.Utils;
using LevelManagement.LevelPicker;
using Scoring.LevelScorerControllers;
using TMPro;
using UnityEngine;

namespace UIElements.Runner_Scene.EndgamePanels
{
    /// <summary>
    /// Specific endgame panel for compete mode.
    /// </summary>
    public class CompeteEndgamePanel : BaseEndgamePanel
    {
        [Header("UI Components")]
        [SerializeField]
        private TextMeshProUGUI totalScoreText;

        [SerializeField]
        private EndgamePanelBestScoreTexts bestScoreTexts;

        protected override void SetStatus(bool value)
        {
            base.SetStatus(value);
            // The best-score texts are refreshed only when the panel is turned on, not when it is
            // hidden.
            if (value) bestScoreTexts.RefreshUI();
        }

        protected override void StartFadeInAnimation()
        {
            base.StartFadeInAnimation();
            totalScoreText.Alpha(fadeInDuration, 0.0f, 1.0f);
        }
    }
}
