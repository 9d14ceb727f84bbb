// Stand-in for Unity's UI.Toggle: an on/off switch that reports changes through onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ToggleTransition
        {
            None = 0,
            Fade = 1
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private Graphic m_Graphic;
        [SerializeField] private ToggleTransition m_ToggleTransition = ToggleTransition.Fade;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>Setting it to a new value invokes onValueChanged.</summary>
        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            // Unity fades when the transition is Fade; here the alpha jumps at once whatever
            // m_ToggleTransition holds, and no ToggleGroup takes part.
            if (m_Graphic != null) m_Graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, 0f, true);
            if (sendCallback) m_OnValueChanged.Invoke(m_IsOn);
        }
    }
}
