// Stand-in for UnityEngine.UI.Slider (Unity UI): keeps a value clamped to its range and reports changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float m_Value, m_MinValue, m_MaxValue = 1f;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }

        /// <summary>Clamped to minValue..maxValue; a change fires onValueChanged.</summary>
        public virtual float value { get { return m_Value; } set { Set(value); } }

        void Set(float v)
        {
            v = Math.Min(Math.Max(v, m_MinValue), m_MaxValue);
            if (v == m_Value)
                return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }
}
