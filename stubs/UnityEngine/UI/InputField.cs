// Stand-in for Unity's UI.InputField: an editable text that reports changes through onValueChanged and the end of editing through onEndEdit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard = 0,
            Autocorrected = 1,
            IntegerNumber = 2,
            DecimalNumber = 3,
            Alphanumeric = 4,
            Name = 5,
            EmailAddress = 6,
            Password = 7,
            Pin = 8,
            Custom = 9
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private Text m_TextComponent;
        [SerializeField] private Graphic m_Placeholder;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private bool m_ReadOnly;
        [SerializeField] private string m_Text = "";
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [NonSerialized] private bool focused;

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }

        /// <summary>Cut to characterLimit; a change invokes onValueChanged.</summary>
        public string text { get { return m_Text; } set { SetText(value, true); } }

        /// <summary>
        /// Unlike Unity, which filters characters by content type (an IntegerNumber field drops
        /// letters), this keeps every character and only cuts to the limit; nothing in this code
        /// invokes onEndEdit.
        /// </summary>
        private void SetText(string value, bool sendCallback)
        {
            value = value ?? "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (m_TextComponent != null) m_TextComponent.text = m_ContentType == ContentType.Password ? new string('*', value.Length) : value;
            if (m_Placeholder != null) m_Placeholder.enabled = value.Length == 0;
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }
    }
}
