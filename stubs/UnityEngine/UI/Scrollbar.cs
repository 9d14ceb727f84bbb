// Stand-in for Unity's UI.Scrollbar: a value in 0..1 (in steps, if set) that reports changes through onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight = 0,
            RightToLeft = 1,
            BottomToTop = 2,
            TopToBottom = 3
        }

        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField] private RectTransform m_HandleRect;
        [SerializeField] private Direction m_Direction = Direction.LeftToRight;
        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;
        [SerializeField] private int m_NumberOfSteps;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        /// <summary>In 0..1, rounded to the steps when numberOfSteps > 1; a change invokes onValueChanged.</summary>
        public float value
        {
            get { return Stepped(m_Value); }
            set { Set(value, true); }
        }

        private float Stepped(float v)
        {
            v = Mathf.Clamp01(v);
            if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
            return v;
        }

        /// <summary>
        /// Unlike Unity, a change here moves no handle and redraws nothing; only the stored value
        /// changes and the callback runs.
        /// </summary>
        private void Set(float input, bool sendCallback)
        {
            float before = value;
            m_Value = Mathf.Clamp01(input);
            if (before == value) return;
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }
    }
}
