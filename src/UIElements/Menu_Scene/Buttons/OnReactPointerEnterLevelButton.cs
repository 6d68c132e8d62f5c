using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.Buttons
{
    /// <summary>
    /// This script can be added to a gameobject with another button script, that reacts on pointer enter.
    /// </summary>
    [RequireComponent(typeof(HighlightableLevelButton))]
    public class OnReactPointerEnterLevelButton : BaseLevelButton,
                                                  IPointerEnterHandler,
                                                  IPointerExitHandler
    {
        [Header("Base Level Button Behaviour", order = 0)]
        [SerializeField]
        private HighlightableLevelButton baseButton;

        [Header("Image")]
        [SerializeField]
        private Image highlightImage;

        public event EventHandler<bool> OnButtonFocused;

        /// <summary>
        /// Called when this script is added in a gameobject.
        /// It sets some values of the gameobject.
        /// </summary>
        protected override void OnValidate()
        {
            // Runs in the editor, so the copied values are saved with the object.
            baseButton = GetComponent<HighlightableLevelButton>();
            highlightImage = baseButton.HighlightImage;
            // Copied before the base check so the base validation sees the level.
            Level = baseButton.Level;

            base.OnValidate();
        }

        /// <summary>
        /// Called every time the mouse pointer enters into the clickable region of the button.
        /// </summary>
        /// <param name="eventData">   </param>
        public void OnPointerEnter(PointerEventData eventData)
        {
            SetFocus();
            // Listeners receive true on enter and false on exit.
            OnButtonFocused?.Invoke(this, true);
        }

        /// <summary>
        /// Called every time the mouse pointer exits from the clickable region of the button.
        /// </summary>
        /// <param name="eventData">   </param>
        public void OnPointerExit(PointerEventData eventData)
        {
            LoseFocus();
            OnButtonFocused?.Invoke(this, false);
        }

        private void SetFocus()
        {
            var focusColor = highlightImage.color;
            focusColor.a = 0.5f;

            // A 0.25 s fade from the current colour, so enter and exit do not jump.
            LeanTween.value(gameObject, (Color c) => { highlightImage.color = c; }, highlightImage.color, focusColor, 0.25f);
        }

        private void LoseFocus()
        {
            var noColor = highlightImage.color;
            noColor.a = 0.0f;

            LeanTween.value(gameObject, (Color c) => { highlightImage.color = c; }, highlightImage.color, noColor, 0.25f);
        }
    }
}
