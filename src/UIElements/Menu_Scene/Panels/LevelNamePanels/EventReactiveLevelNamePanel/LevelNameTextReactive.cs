/*
 * Shows or hides the level-name text as a boolean chain handler: true fades the text to fully
 * opaque and false fades it to transparent, each over 0.25 s.
 */
using Abstraction.ChainOfResponsability;
using TMPro;
using UnityEngine;

namespace UIElements.Menu_Scene.Panels.LevelNamePanels.EventReactiveLevelNamePanel
{
    /// <summary>
    /// Changes the text of the panel showing the name of the level.
    /// </summary>
    public class LevelNameTextReactive : MonoBaseHandlerBool
    {
        [SerializeField]
        private TextMeshProUGUI levelText;

        protected override void Start()
        {
            base.Start();

            // Disables text visibility.
            var color = levelText.color;
            // Only the alpha is cleared, so the text starts invisible but keeps its authored color
            // for later fades.
            color.a = 0.0f;

            levelText.color = color;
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
            var focusColor = levelText.color;
            focusColor.a = 1.0f;

            // Starting from the current color lets a quick enter and exit reverse smoothly, for
            // example from alpha 0.6 back to 0, rather than jumping.
            LeanTween.value(gameObject, (Color c)=> { levelText.color = c; }, levelText.color, focusColor, 0.25f);
        }

        private void LoseFocus()
        {
            var noColor = levelText.color;
            noColor.a = 0.0f;

            LeanTween.value(gameObject, (Color c) => { levelText.color = c; }, levelText.color, noColor, 0.25f);
        }
    }
}
