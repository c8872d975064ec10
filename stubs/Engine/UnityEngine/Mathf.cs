// Stand-in for UnityEngine.Mathf: float maths.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        /// <summary>
        /// Unity makes PI, Rad2Deg, Clamp and Clamp01 public; this stub keeps them internal.
        /// </summary>
        internal const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        internal const float Rad2Deg = 180f / PI;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        internal static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
        internal static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }
}
