/*
 * Connects the serialized Toggle to PauserManager in Start, so each change of the toggle's value
 * passes its new on state as the pause flag; subclasses override Pause to react further.
 */
using GameBehaviour.Pausing;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.General.PauseToggles
{
    [RequireComponent(typeof(Toggle))]
    internal class BasePauseToggle : MonoBehaviour
    {
        [SerializeField]
        [Header("Toggle")]
        private Toggle toggle;
        protected Toggle Toggle { get => toggle; }

        private void Start()
        {
            toggle.onValueChanged.AddListener(Pause);
        }

        protected virtual void Pause(bool val)
        {
            PauserManager.Instance.Pause(val);
        }
    }
}
