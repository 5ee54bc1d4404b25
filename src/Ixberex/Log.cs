using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Logging through Debug; the message is formatted with string.Format when arguments are given.
    /// </summary>
    public static class Log
    {
        public static void i(object msg, params object[] args)
        {
            Debug.Log(Format(msg, args));
        }

        public static void w(object msg, params object[] args)
        {
            Debug.LogWarning(Format(msg, args));
        }

        public static void e(object msg, params object[] args)
        {
            Debug.LogError(Format(msg, args));
        }

        private static string Format(object msg, object[] args)
        {
            string text = msg == null ? "null" : msg.ToString();
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }
    }

    public static class Helper
    {
        /// <summary>
        /// Seconds since the Unix epoch (UTC).
        /// </summary>
        public static long GetCurrentTimeSecond()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
        /// </summary>
        public static Color String2ColorHex(string hex)
        {
            hex = hex.TrimStart('#');
            float a = hex.Length >= 8 ? HexByte(hex, 6) : 1f;
            return new Color(HexByte(hex, 0), HexByte(hex, 2), HexByte(hex, 4), a);
        }

        private static float HexByte(string hex, int start)
        {
            return Convert.ToInt32(hex.Substring(start, 2), 16) / 255f;
        }
    }

    public static class RandomHelper
    {
        private static int m_Seed = Environment.TickCount;
        private static System.Random m_Random = new System.Random(m_Seed);

        public static int seed
        {
            get { return m_Seed; }
            set
            {
                m_Seed = value;
                m_Random = new System.Random(value);
            }
        }

        /// <summary>
        /// A value in [min, max].
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)m_Random.NextDouble() * (max - min);
        }

        /// <summary>
        /// A value in [min, max), as Unity's Random.Range for ints; min when the range is empty.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : m_Random.Next(min, max);
        }
    }
}
