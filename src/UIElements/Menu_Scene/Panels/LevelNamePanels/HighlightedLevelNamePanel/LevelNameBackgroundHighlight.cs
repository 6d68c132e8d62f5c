/*
 * Flashes the level-name background once for each float chain call, where the float is the length
 * of the whole flash. The background stays transparent between flashes.
 */
using Abstraction.ChainOfResponsability;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.Panels.LevelNamePanels.HighlightedLevelNamePanel
{
    /// <summary>
    /// Highlights the background of the panel showing the name of the level.
    /// </summary>
    public class LevelNameBackgroundHighlight : MonoBaseHandlerFloat
    {
        [Header("Background image")]
        [SerializeField]
        private Image backgroundImage;

        protected override void Start()
        {
            base.Start();
            SetInitialBackgroundColor();
        }

        /// <summary>
        /// Disables background visibility.
        /// </summary>
        private void SetInitialBackgroundColor()
        {
            var color = backgroundImage.color;
            color.a = 0.0f;

            backgroundImage.color = color;
        }

        public override void Execute(float duration)
        {
            base.Execute(duration);

            // Both endpoints reuse the current RGB with fixed alphas, so every flash starts from 0
            // whatever alpha an earlier flash left.
            var noColor = backgroundImage.color;
            noColor.a = 0.0f;

            var focusColor = backgroundImage.color;
            focusColor.a = 0.5f;

            // Half the duration is spent going each way: Execute(1) reaches alpha 0.5 after 0.5 s
            // and is back at 0 after 1 s.
            LeanTween.value(gameObject, (Color c) => { backgroundImage.color = c; }, noColor, focusColor, duration / 2.0f).setLoopPingPong(1);
        }
    }
}
