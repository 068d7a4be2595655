// Stand-in for UnityEngine.UI.InputField (Unity UI): keeps the typed text and caret, cuts at characterLimit, and reports changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        string m_Text = "";
        int m_CaretPosition;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        /// <summary>0 means no limit.</summary>
        public int characterLimit { get; set; }

        /// <summary>Cut to characterLimit; a change fires onValueChanged.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (characterLimit > 0 && value.Length > characterLimit)
                    value = value.Substring(0, characterLimit);
                if (value == m_Text)
                    return;
                m_Text = value;
                caretPosition = m_CaretPosition;
                onValueChanged.Invoke(value);
            }
        }

        public int caretPosition
        {
            get { return m_CaretPosition; }
            set { m_CaretPosition = Math.Min(Math.Max(value, 0), m_Text.Length); }
        }

        /// <summary>Takes the focus; the caret goes to the end.</summary>
        public void ActivateInputField()
        {
            caretPosition = m_Text.Length;
        }
    }
}
