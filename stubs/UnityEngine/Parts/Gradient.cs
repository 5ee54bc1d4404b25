// Stand-in for the Unity engine: Gradient and its keys.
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
        // Unity's default: opaque white throughout.
        private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = Sorted(colorKeys, k => k.time);
            m_AlphaKeys = Sorted(alphaKeys, k => k.time);
        }

        // Linear blend between the keys around time; the end keys hold beyond the ends.
        public Color Evaluate(float time)
        {
            Color c = Blend(m_ColorKeys, time, k => k.time, k => k.color, Color.white, Color.LerpUnclamped);
            c.a = Blend(m_AlphaKeys, time, k => k.time, k => k.alpha, 1f, Mathf.LerpUnclamped);
            return c;
        }

        private static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            T[] copy = (T[])(keys ?? new T[0]).Clone();
            Array.Sort(copy, (a, b) => time(a).CompareTo(time(b)));
            return copy;
        }

        private static V Blend<K, V>(K[] keys, float t, Func<K, float> time, Func<K, V> value, V empty, Func<V, V, float, V> lerp)
        {
            if (keys.Length == 0)
            {
                return empty;
            }
            if (t <= time(keys[0]))
            {
                return value(keys[0]);
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (t <= time(keys[i]))
                {
                    float span = time(keys[i]) - time(keys[i - 1]);
                    float f = span > 0f ? (t - time(keys[i - 1])) / span : 1f;
                    return lerp(value(keys[i - 1]), value(keys[i]), f);
                }
            }
            return value(keys[keys.Length - 1]);
        }
    }
}
