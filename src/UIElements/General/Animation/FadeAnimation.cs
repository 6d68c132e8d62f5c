using System.Collections.Generic;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIElements.General.Animation
{
    /// <summary>
    /// Manages fade in and fade out animations with times.
    /// </summary>
    public class FadeAnimation : MonoBehaviour
    {
        [SerializeField]
        private GameObject parent;

        [SerializeField]
        private List<Graphic> graphs;

        [SerializeField]
        [Range(0, 10)]
        private float fadeInDurationDelay;
        [Header("Parameters")]
        [SerializeField]
        [Range(0, 10)]
        private float fadeInDuration = 1;

        [SerializeField]
        [Range(0, 10)]
        private float fadeOutDurationDelay;
        [SerializeField]
        [Range(0, 10)]
        private float fadeOutDuration = 1;
        
        [SerializeField]
        private bool playOnEnable = true;
        [SerializeField]
        private bool disableOnFadeOut = true;

        [Header("Events")]
        [SerializeField]
        private UnityEvent onFadeInEvent;
        [SerializeField]
        private UnityEvent onFadeOutEvent;

        /// <summary>
        /// Each graphic's colour while none of its fades runs.
        /// </summary>
        private readonly Dictionary<Graphic, Color> colors = new Dictionary<Graphic, Color>();

        public void OnEnable()
        {
            if (playOnEnable)
            {
                PlayFadeIn();
            }
        }

        /// <summary>
        /// Each graphic fades from 0 to its current alpha, and onFadeInEvent fires once for every
        /// graphic in the list.
        /// </summary>
        public void PlayFadeIn()
        {
            ClearAnimations();
            foreach (Graphic graphic in graphs)
            {
                graphic.Alpha(fadeInDuration, 0, graphic.color.a).setDelay(fadeInDurationDelay).setOnComplete(() => {
                    onFadeInEvent?.Invoke();
                    });
            }
        }

        /// <summary>
        /// Remembers each graphic's colour and restores it when the fade ends, so a later fade-in
        /// starts at the original alpha.
        /// </summary>
        public void PlayFadeOut()
        {
            ClearAnimations();
            foreach (var graphic in graphs)
            {
                var color = graphic.color;
                graphic.Alpha(fadeOutDuration, graphic.color.a, 0).setDelay(fadeOutDurationDelay).setOnComplete(() =>
                {
                    graphic.color = color;
                    // Deactivates this object, not the parent field; the activeSelf check keeps it
                    // from deactivating twice when several graphics finish.
                    if (disableOnFadeOut && gameObject.activeSelf)
                        gameObject.SetActive(false);
                    onFadeOutEvent?.Invoke();
                });
            }
        }

        /// <summary>
        /// Cancels running tweens so a new fade does not fight an earlier one, and gives a
        /// cancelled graphic back its colour from before that fade, so the new fade does not take
        /// a partial alpha as the full one.
        /// </summary>
        private void ClearAnimations()
        {
            foreach(var graphic in graphs)
            {
                if (LeanTween.isTweening(graphic.gameObject))
                {
                    LeanTween.cancel(graphic.gameObject);
                    // Another tween on the object may run before any fade of this component.
                    if (colors.TryGetValue(graphic, out Color color))
                    {
                        graphic.color = color;
                    }
                }
                else
                {
                    colors[graphic] = graphic.color;
                }
            }
        }
    }
}
