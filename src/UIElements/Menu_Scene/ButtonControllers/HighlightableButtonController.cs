/*
 * Cycles a highlight across the level buttons by itself: Enable(true) starts one coroutine that
 * waits an initial delay, then repeatedly highlights the next button, plays the name panel and
 * shows that level's name; Enable(false) stops it. Buttons come in order, or at random with no
 * immediate repeat.
 */
using System.Collections;
using UIElements.Menu_Scene.Buttons;
using UIElements.Menu_Scene.Panels.LevelNamePanels;
using HighlightedLevelNamePanel = UIElements.Menu_Scene.Panels.LevelNamePanels.HighlightedLevelNamePanel;
using UnityEngine;

namespace UIElements.Menu_Scene.ButtonControllers
{
    public class HighlightableButtonController : BaseButtonController<HighlightableLevelButton>
    {
        [Header("Wait between highlights")]
        [SerializeField]
        [Range(0f, 5f)]
        private float waitBetweenHighlights;
        [Header("Level Name Panel")]
        [SerializeField]
        private HighlightedLevelNamePanel.LevelNamePanelHightlight levelNamePanel;
        protected HighlightedLevelNamePanel.LevelNamePanelHightlight LevelNamePanel { get => levelNamePanel; }
        [Header("Level name text")]
        [SerializeField]
        private TMPro.TextMeshProUGUI levelNameText;
        protected TMPro.TextMeshProUGUI LevelNameText { get => levelNameText; }

        [Header("Randomize")]
        [SerializeField]
        private bool randomize = false;

        /// <summary>
        /// Set while the highlight coroutine runs and cleared when Enable stops it.
        /// </summary>
        private Coroutine animationCoroutine;
        private bool IsAnimating { get => animationCoroutine != null; }

        private IEnumerator HightlightCoroutine()
        {
            // Waits are built once per start, so duration changes apply only after the next
            // Enable(true).
            var initialWait = new WaitForSeconds(initialWaitTime);
            // Each step lasts the highlight plus the gap, e.g. 5 s plus 0 s gives a new button
            // every 5 s.
            var highlightWait = new WaitForSeconds(highlightDuration + waitBetweenHighlights);

            yield return initialWait;

            // Starting at -1 makes ordered mode begin with button 0 and lets random mode pick any
            // button first.
            int currentIndex = -1;
            while (true)
            {
                currentIndex = GetNextIndex(currentIndex);
                // Needs at least one button; an empty array has no index 0.
                var levelButton = LevelButtons[currentIndex];

                levelButton.Highlight(highlightDuration);
                LevelNamePanel.Execute(highlightDuration);
                LevelNameText.SetText(levelButton.Level.LevelName);

                yield return highlightWait;
            }
        }

        private int GetNextIndex(int currentIndex)
        {
            var buttonCount = LevelButtons.Length;

            // Not randomized
            if (!randomize)
            {
                currentIndex += 1;
                // Wraps to the first button after the last, e.g. with 4 buttons index 3 goes to 0.
                return currentIndex < buttonCount ? currentIndex : 0;
            }

            // Randomized
            if (buttonCount == 1) return 0;
            var newIndex = 0;
            do
            {
                // The int overload excludes the upper bound, so indexes run 0 to count minus 1; it
                // retries until it differs from the current button.
                newIndex = Random.Range(0, buttonCount);
            }
            while (newIndex == currentIndex);
            return newIndex;
        }

        [Header("Initial wait time before animation")]
        [Range(0f, 10f)]
        [SerializeField]
        private float initialWaitTime = 3f;

        [Header("Highlight duration")]
        [SerializeField]
        [Range(0f, 10f)]
        private float highlightDuration = 5f;


        public override void Enable(bool value)
        {
            // Repeated calls with the same value do nothing, so at most one coroutine runs.
            if (value && !IsAnimating)
            {
                this.animationCoroutine = StartCoroutine(HightlightCoroutine());
            }
            else if (!value && IsAnimating)
            {
                StopCoroutine(this.animationCoroutine);
                this.animationCoroutine = null;
            }
        }
    }
}
