using Assets.Scripts.Utils;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.IntroPanel
{
    /// <summary>
    /// Principal class for the intro panel that is shown at the start of the map scene.
    /// </summary>
    public class BaseIntroPanel : MonoBehaviour
    {
        /// <summary>
        /// Total time the intro stays visible, including the fade.
        /// </summary>
        [Header("Intro duration")]
        [SerializeField]
        [Range(0.0f, 10.0f)]
        private float introDuration = 5.0f;

        /// <summary>
        /// Must not exceed introDuration, or the wait before the fade becomes negative.
        /// </summary>
        [Header("Fade duration")]
        [SerializeField]
        [Range(0.0f, 3.0f)]
        private float fadeDuration = 1.50f;

        [Header("Title Canvas")]
        [SerializeField]
        private GameObject canvas;

        [Header("Background image")]
        [SerializeField]
        private Image background;

        [Header("Logo")]
        [SerializeField]
        private Image logo;

        [Header("Title text")]
        [SerializeField]
        private TextMeshProUGUI titleText;

        /// <summary>
        /// Shows the intro panel, waits, fades it out, then hides it.
        /// </summary>
        private void Start()
        {
            SetActive(true);
            StartCoroutine(WaitCoroutine());
        }

        /// <summary>
        /// Sets the visibility of the intro-panel.
        /// </summary>
        /// <param name="value"> True for visibility, false for non-visibility. </param>
        private void SetActive(bool value)
        {
            canvas.SetActive(value);
        }

        /// <summary>
        /// Waits a preset time before starting the fade-in and fade-out animations.
        /// </summary>
        private IEnumerator WaitCoroutine()
        {
            // The wait duration is the intro duration substracting the fade duration,
            // so the animations play on time with the intro duration.
            yield return new WaitForSeconds(introDuration - fadeDuration);
            PlayAnimation();
        }

        /// <summary>
        /// Starts the fade-in and fade-out animations. At the end of the
        /// animations it sets the visibility of the panel as false.
        /// </summary>
        private void PlayAnimation()
        {
            // Sets the background as non-visible.
            var backgroundNoColor = background.color;
            backgroundNoColor.a = 0.0f;

            // Sets the title text as non-visible.
            var textNoColor = titleText.color;
            textNoColor.a = 0.0f;

            // The background of panel has a fade out animation.
            LeanTween.value(background.gameObject, (Color color)=> { background.color = color; }, background.color, backgroundNoColor, fadeDuration);

            // The title is also animated with a fade out animation.
            LeanTween.value(titleText.gameObject, (Color color) => { titleText.color = color; }, titleText.color, textNoColor, fadeDuration)
                     .setOnComplete(() => { SetActive(false); });

            // The logo has also a fade out animation.
            logo.Alpha(fadeDuration, 1.0f, 0.0f);
        }
    }
}
