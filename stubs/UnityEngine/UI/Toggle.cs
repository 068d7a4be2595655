// Stand-in for UnityEngine.UI.Toggle and ToggleGroup (Unity UI): an on/off switch that a click flips; in a group, one on turns the others off.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        ToggleGroup m_Group;
        bool m_IsOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>An enabled toggle is one of its group's; joining while on turns the others off.</summary>
        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                OnDisable();
                m_Group = value;
                if (IsActive())
                    OnEnable();
            }
        }

        /// <summary>Setting fires onValueChanged on a change; the on toggle of a group that disallows switching off stays on.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (value || m_Group == null || m_Group.allowSwitchOff)
                    Set(value);
            }
        }

        internal void Set(bool value)
        {
            if (m_IsOn == value)
                return;
            m_IsOn = value;
            if (value && m_Group != null)
                m_Group.NotifyToggleOn(this);
            onValueChanged.Invoke(value);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable)
                isOn = !isOn;
        }

        protected override void OnEnable()
        {
            if (m_Group == null || m_Group.m_Toggles.Contains(this))
                return;
            m_Group.m_Toggles.Add(this);
            if (m_IsOn)
                m_Group.NotifyToggleOn(this);
        }

        protected override void OnDisable()
        {
            if (m_Group != null)
                m_Group.m_Toggles.Remove(this);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in m_Toggles.ToArray())
                if (t != toggle)
                    t.Set(false);
        }
    }
}
