/*
 * Pauses through the base toggle and then swaps the image's sprite: a toggle turned on shows the
 * play icon, and one turned off shows the pause icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.General.PauseToggles
{
    [RequireComponent(typeof(Toggle))]
    internal class ChangeIconPauseToggle : BasePauseToggle
    {
        [SerializeField]
        [Header("Sprite")]
        private Image image;
        [SerializeField]
        [Header("Pause Icon")]
        private Sprite pauseIcon;
        [SerializeField]
        [Header("Play Icon")]
        private Sprite playIcon;

        protected override void Pause(bool val)
        {
            base.Pause(val);
            image.sprite = val ? playIcon : pauseIcon;
        }

    }
}
