using Abstraction.ChainOfResponsability;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.Panels.LevelNamePanels.HighlightedLevelNamePanel
{
    /// <summary>
    /// Highlights the text of the panel showing the name of the level.
    /// </summary>
    public class LevelNameTextHighlight : MonoBaseHandlerFloat
    {
        [Header("Level name text")]
        [SerializeField]
        private TextMeshProUGUI levelNameText;

        protected override void Start()
        {
            base.Start();
            // The text starts invisible until Execute fades it in.
            SetInitialTextColor();
        }

        /// <summary>
        /// Disables text visibility.
        /// </summary>
        private void SetInitialTextColor()
        {
            var color = levelNameText.color;
            color.a = 0.0f;

            levelNameText.color = color;
        }

        /// <summary>
        /// Sets the text of the level name.
        /// </summary>
        /// <param name="text"> Name of the level. </param>
        public void SetText(string text)
        {
            levelNameText.text = text;
        }

        public override void Execute(float duration)
        {
            base.Execute(duration);

            // Both colours keep the current RGB and only change alpha.
            var noColor = levelNameText.color;
            noColor.a = 0.0f;

            var color = levelNameText.color;
            color.a = 1.0f;

            // Half the duration to full alpha and half back; e.g. duration 1 gives 0.5 s each way.
            LeanTween.value(gameObject, (Color c) => { levelNameText.color = c; }, noColor, color, duration / 2.0f).setLoopPingPong(1);
        }
    }
}
