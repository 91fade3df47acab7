// Stand-in for Unity's maths types: Mathf and Random with Unity 4 behaviour.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Mathf uses the same formulas as Unity for min, max, clamps, Lerp, Sign and Approximately.
    /// Random draws from a System.Random with its default seed, so its number sequence is not the
    /// one Unity's generator gives.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI * 2f / 360f;
        public const float Rad2Deg = 1f / Deg2Rad;

        public static float Min(float aA, float aB) { return aA < aB ? aA : aB; }
        public static int Min(int aA, int aB) { return aA < aB ? aA : aB; }

        // One value returns it; none returns 0.
        public static float Min(params float[] aValues)
        {
            if (aValues == null || aValues.Length == 0) return 0f;
            float tResult = aValues[0];
            for (int i = 1; i < aValues.Length; i++)
                if (aValues[i] < tResult) tResult = aValues[i];
            return tResult;
        }

        public static int Min(params int[] aValues)
        {
            if (aValues == null || aValues.Length == 0) return 0;
            int tResult = aValues[0];
            for (int i = 1; i < aValues.Length; i++)
                if (aValues[i] < tResult) tResult = aValues[i];
            return tResult;
        }

        public static float Max(float aA, float aB) { return aA > aB ? aA : aB; }
        public static int Max(int aA, int aB) { return aA > aB ? aA : aB; }

        public static float Max(params float[] aValues)
        {
            if (aValues == null || aValues.Length == 0) return 0f;
            float tResult = aValues[0];
            for (int i = 1; i < aValues.Length; i++)
                if (aValues[i] > tResult) tResult = aValues[i];
            return tResult;
        }

        public static int Max(params int[] aValues)
        {
            if (aValues == null || aValues.Length == 0) return 0;
            int tResult = aValues[0];
            for (int i = 1; i < aValues.Length; i++)
                if (aValues[i] > tResult) tResult = aValues[i];
            return tResult;
        }

        public static float Clamp(float aValue, float aMin, float aMax)
        {
            if (aValue < aMin) return aMin;
            if (aValue > aMax) return aMax;
            return aValue;
        }

        public static int Clamp(int aValue, int aMin, int aMax)
        {
            if (aValue < aMin) return aMin;
            if (aValue > aMax) return aMax;
            return aValue;
        }

        public static float Clamp01(float aValue)
        {
            if (aValue < 0f) return 0f;
            if (aValue > 1f) return 1f;
            return aValue;
        }

        public static float Lerp(float aFrom, float aTo, float aT)
        {
            return aFrom + (aTo - aFrom) * Clamp01(aT);
        }

        public static float Abs(float aValue) { return Math.Abs(aValue); }
        public static int Abs(int aValue) { return Math.Abs(aValue); }

        // 1 for zero and positive values, -1 for negative ones.
        public static float Sign(float aValue) { return aValue >= 0f ? 1f : -1f; }

        public static float Sqrt(float aValue) { return (float)Math.Sqrt(aValue); }
        public static float Sin(float aValue) { return (float)Math.Sin(aValue); }
        public static float Cos(float aValue) { return (float)Math.Cos(aValue); }

        public static float Floor(float aValue) { return (float)Math.Floor(aValue); }
        public static int FloorToInt(float aValue) { return (int)Math.Floor(aValue); }
        // Halves go to the even neighbour, as in Unity.
        public static int RoundToInt(float aValue) { return (int)Math.Round(aValue); }

        public static float Repeat(float aT, float aLength)
        {
            return aT - Floor(aT / aLength) * aLength;
        }

        public static bool Approximately(float aA, float aB)
        {
            return Abs(aB - aA) < Max(1e-6f * Max(Abs(aA), Abs(aB)), float.Epsilon * 8f);
        }
    }

    public static class Random
    {
        private static System.Random pRandom = new System.Random();

        // Both ends included.
        public static float Range(float aMin, float aMax)
        {
            double tT = pRandom.Next(0x1000001) / (double)0x1000000;
            float tResult = (float)(aMin + ((double)aMax - aMin) * tT);
            return Mathf.Clamp(tResult, Math.Min(aMin, aMax), Math.Max(aMin, aMax));
        }

        // aMax excluded; returns aMin when aMax <= aMin.
        public static int Range(int aMin, int aMax)
        {
            if (aMax <= aMin) return aMin;
            return pRandom.Next(aMin, aMax);
        }
    }
}
