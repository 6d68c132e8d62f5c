// Stand-in for Unity's UI (package) controls: written for this project from its callers; not Unity's code.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        /// <summary>A change calls onValueChanged with the new state.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged?.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField]
        private float m_MinValue;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        private float m_Value;

        public float minValue
        {
            get => m_MinValue;
            set { m_MinValue = value; this.value = m_Value; }
        }

        public float maxValue
        {
            get => m_MaxValue;
            set { m_MaxValue = value; this.value = m_Value; }
        }

        /// <summary>Kept within [minValue, maxValue].</summary>
        public float value
        {
            get => m_Value;
            // Setting the value here calls no listener and does no rounding. In Unity, a change
            // calls the slider's onValueChanged, and wholeNumbers rounds the value.
            set => m_Value = Math.Clamp(value, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
        }
    }
}
