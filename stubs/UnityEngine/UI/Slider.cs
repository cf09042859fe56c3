// Stand-in for UnityEngine.UI's Slider (Unity is not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] protected float m_Value;
        /// <summary>
        /// There is no public onValueChanged here, unlike Unity's Slider, so outside code cannot
        /// subscribe.
        /// </summary>
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public float maxValue
        {
            get => m_MaxValue;
            set
            {
                m_MaxValue = value;
                Set(m_Value, true);
            }
        }

        /// Kept between minValue and maxValue; a change raises onValueChanged.
        public virtual float value
        {
            get => m_Value;
            set => Set(value, true);
        }

        private void Set(float input, bool notify)
        {
            float low = Math.Min(m_MinValue, m_MaxValue);
            float high = Math.Max(m_MinValue, m_MaxValue);
            float next = Mathf.Clamp(input, low, high);
            if (m_Value == next)
            {
                return;
            }
            m_Value = next;
            if (notify)
            {
                m_OnValueChanged.Invoke(next);
            }
        }
    }
}
