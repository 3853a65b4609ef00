// Stand-in for Unity's UI slider (UnityEngine.UI.Slider): a value clamped to min..max, telling onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Slider : Selectable {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        protected float m_MinValue = 0f;
        protected float m_MaxValue = 1f;
        protected bool m_WholeNumbers;
        protected float m_Value;
        protected SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float minValue {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public bool wholeNumbers {
            get { return m_WholeNumbers; }
            set { m_WholeNumbers = value; Set(m_Value); }
        }

        public virtual float value {
            get { return m_WholeNumbers ? (float) Math.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        float ClampValue(float input) {
            float lo = Math.Min(m_MinValue, m_MaxValue), hi = Math.Max(m_MinValue, m_MaxValue);
            float v = Math.Max(lo, Math.Min(hi, input));
            if (m_WholeNumbers) v = (float) Math.Round(v);
            return v;
        }

        /// <summary>
        /// Nothing visual moves here; Unity's Slider also updates its fill and handle on each set.
        /// </summary>
        protected virtual void Set(float input) {
            float newValue = ClampValue(input);
            if (m_Value == newValue) return;
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }
    }
}
