// Stand-in for UnityEngine's Gradient colour ramp (Unity is not available here).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys =
        {
            new GradientColorKey(Color.white, 0f),
            new GradientColorKey(Color.white, 1f)
        };

        [SerializeField] private GradientAlphaKey[] m_AlphaKeys =
        {
            new GradientAlphaKey(1f, 0f),
            new GradientAlphaKey(1f, 1f)
        };

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_ColorKeys.Clone();
            set => m_ColorKeys = Sorted(value ?? new GradientColorKey[0], k => k.time);
        }

        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])m_AlphaKeys.Clone();
            set => m_AlphaKeys = Sorted(value ?? new GradientAlphaKey[0], k => k.time);
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// Colour and alpha blended linearly between the keys around time, held at the first/last key outside them.
        public Color Evaluate(float time)
        {
            Color result = Color.white;
            if (m_ColorKeys.Length > 0)
            {
                int index = Segment(m_ColorKeys.Length, i => m_ColorKeys[i].time, time, out float t);
                Color from = m_ColorKeys[index].color;
                Color to = m_ColorKeys[Math.Min(index + 1, m_ColorKeys.Length - 1)].color;
                result = Color.Lerp(from, to, t);
            }
            float alpha = 1f;
            if (m_AlphaKeys.Length > 0)
            {
                int index = Segment(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, time, out float t);
                float from = m_AlphaKeys[index].alpha;
                float to = m_AlphaKeys[Math.Min(index + 1, m_AlphaKeys.Length - 1)].alpha;
                alpha = Mathf.Lerp(from, to, t);
            }
            result.a = alpha;
            return result;
        }

        /// Index of the key at or before time (clamped) and the fraction toward the next key.
        private static int Segment(int count, Func<int, float> timeOf, float time, out float fraction)
        {
            fraction = 0f;
            if (count == 1 || time <= timeOf(0))
            {
                return 0;
            }
            for (int i = 0; i < count - 1; i++)
            {
                float start = timeOf(i);
                float end = timeOf(i + 1);
                if (time <= end)
                {
                    fraction = end > start ? (time - start) / (end - start) : 1f;
                    return i;
                }
            }
            return count - 1;
        }

        private static T[] Sorted<T>(T[] keys, Func<T, float> timeOf)
        {
            T[] copy = (T[])keys.Clone();
            Array.Sort(copy, (a, b) => timeOf(a).CompareTo(timeOf(b)));
            return copy;
        }
    }
}
