/*
 * Adds to the level button a highlight image that can be flashed once, raising its alpha to full
 * and back to zero while keeping the image's RGB.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.Buttons
{
    public class HighlightableLevelButton : BaseLevelButton
    {
        [Header("Image")]
        [SerializeField]
        private Image highlightImage;
        public Image HighlightImage
        {
            get
            {
                return highlightImage;
            }
        }

        /// <summary>
        /// Highlights the highlighter panel, showing a little fade-in fade-out animation.
        /// </summary>
        public virtual void Highlight(float duration)
        {
            var color = highlightImage.color;
            color.a = 1.0f;

            var noColor = highlightImage.color;
            noColor.a = 0.0f;

            // Each half takes duration / 2, so Highlight(2) rises over 1 s and falls over 1 s, and
            // the single ping-pong leaves the image transparent again.
            LeanTween.value(gameObject, (Color color) => { highlightImage.color = color; }, noColor, color, duration / 2.0f).setLoopPingPong(1);
        }
    }
}
