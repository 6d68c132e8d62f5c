/*
 * Fades the level-name background as a boolean chain handler: true eases its alpha to 0.5 and
 * false eases it back to 0, each over 0.25 s.
 */
using Abstraction.ChainOfResponsability;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.Panels.LevelNamePanels.EventReactiveLevelNamePanel
{
    /// <summary>
    /// Changes the background color of the panel showing the name of the level.
    /// </summary>
    public class LevelNameBackgroundReactive : MonoBaseHandlerBool
    {
        [SerializeField]
        private Image background;

        protected override void Start()
        {
            base.Start();
            // Disables background visibility.
            var color = background.color;
            // Only the alpha is cleared, so the background starts invisible but keeps the RGB it
            // was authored with.
            color.a = 0.0f;

            background.color = color;
        }

        public override void Execute(bool value)
        {
            base.Execute(value);

            if (value)
            {
                SetFocus();
            }
            else
            {
                LoseFocus();
            }
        }

        private void SetFocus()
        {
            var focusColor = background.color;
            focusColor.a = 0.5f;

            LeanTween.value(gameObject, (Color c) => { background.color = c; }, background.color, focusColor, 0.25f);
        }

        private void LoseFocus()
        {
            var noColor = background.color;
            noColor.a = 0.0f;

            // Tweens start from the current color, so a reversal in the middle of a fade continues
            // from the alpha already reached, for example from 0.3 down to 0 in 0.25 s.
            LeanTween.value(gameObject, (Color c) => { background.color = c; }, background.color, noColor, 0.25f);
        }
    }
}
