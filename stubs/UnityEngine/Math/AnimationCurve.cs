// Stand-in for UnityEngine's AnimationCurve and Keyframe (Unity is not available here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// This keyframe holds only time and value, whereas Unity's Keyframe also carries in and out
    /// tangents and weights, which shape its curve between keys.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        [SerializeField] private float m_Time;
        [SerializeField] private float m_Value;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
        }

        public float time
        {
            get => m_Time;
            set => m_Time = value;
        }

        public float value
        {
            get => m_Value;
            set => m_Value = value;
        }
    }

    /// Evaluates linearly between keys and holds the first/last value outside them.
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Curve = new Keyframe[0];

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public AnimationCurve()
        {
        }

        public Keyframe[] keys
        {
            get => (Keyframe[])m_Curve.Clone();
            set
            {
                Keyframe[] copy = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(copy, (a, b) => a.time.CompareTo(b.time));
                m_Curve = copy;
            }
        }

        public float Evaluate(float time)
        {
            if (m_Curve.Length == 0)
            {
                return 0f;
            }
            if (time <= m_Curve[0].time)
            {
                return m_Curve[0].value;
            }
            Keyframe last = m_Curve[m_Curve.Length - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            for (int i = 0; i < m_Curve.Length - 1; i++)
            {
                Keyframe a = m_Curve[i];
                Keyframe b = m_Curve[i + 1];
                if (time <= b.time)
                {
                    float span = b.time - a.time;
                    float t = span > 0f ? (time - a.time) / span : 1f;
                    return a.value + (b.value - a.value) * t;
                }
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}
