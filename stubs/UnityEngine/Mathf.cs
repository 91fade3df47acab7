// Stand-in for Unity's maths types: Mathf and Random with Unity 4 behaviour.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Epsilon = float.Epsilon;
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

        public static float LerpAngle(float aA, float aB, float aT)
        {
            float tDelta = Repeat(aB - aA, 360f);
            if (tDelta > 180f) tDelta -= 360f;
            return aA + tDelta * Clamp01(aT);
        }

        public static float InverseLerp(float aFrom, float aTo, float aValue)
        {
            if (aFrom == aTo) return 0f;
            return Clamp01((aValue - aFrom) / (aTo - aFrom));
        }

        public static float Abs(float aValue) { return Math.Abs(aValue); }
        public static int Abs(int aValue) { return Math.Abs(aValue); }

        // 1 for zero and positive values, -1 for negative ones.
        public static float Sign(float aValue) { return aValue >= 0f ? 1f : -1f; }

        public static float Sqrt(float aValue) { return (float)Math.Sqrt(aValue); }
        public static float Sin(float aValue) { return (float)Math.Sin(aValue); }
        public static float Cos(float aValue) { return (float)Math.Cos(aValue); }
        public static float Tan(float aValue) { return (float)Math.Tan(aValue); }
        public static float Asin(float aValue) { return (float)Math.Asin(aValue); }
        public static float Acos(float aValue) { return (float)Math.Acos(aValue); }
        public static float Atan(float aValue) { return (float)Math.Atan(aValue); }
        public static float Atan2(float aY, float aX) { return (float)Math.Atan2(aY, aX); }
        public static float Pow(float aValue, float aPower) { return (float)Math.Pow(aValue, aPower); }
        public static float Exp(float aPower) { return (float)Math.Exp(aPower); }
        public static float Log(float aValue) { return (float)Math.Log(aValue); }
        public static float Log(float aValue, float aBase) { return (float)Math.Log(aValue, aBase); }
        public static float Log10(float aValue) { return (float)Math.Log10(aValue); }

        public static float Floor(float aValue) { return (float)Math.Floor(aValue); }
        public static float Ceil(float aValue) { return (float)Math.Ceiling(aValue); }
        // Halves go to the even neighbour, as in Unity.
        public static float Round(float aValue) { return (float)Math.Round(aValue); }
        public static int FloorToInt(float aValue) { return (int)Math.Floor(aValue); }
        public static int CeilToInt(float aValue) { return (int)Math.Ceiling(aValue); }
        public static int RoundToInt(float aValue) { return (int)Math.Round(aValue); }

        public static float Repeat(float aT, float aLength)
        {
            return aT - Floor(aT / aLength) * aLength;
        }

        public static float PingPong(float aT, float aLength)
        {
            aT = Repeat(aT, aLength * 2f);
            return aLength - Abs(aT - aLength);
        }

        public static float MoveTowards(float aCurrent, float aTarget, float aMaxDelta)
        {
            if (Abs(aTarget - aCurrent) <= aMaxDelta) return aTarget;
            return aCurrent + Sign(aTarget - aCurrent) * aMaxDelta;
        }

        public static bool Approximately(float aA, float aB)
        {
            return Abs(aB - aA) < Max(1e-6f * Max(Abs(aA), Abs(aB)), Epsilon * 8f);
        }

        public static float SmoothStep(float aFrom, float aTo, float aT)
        {
            aT = Clamp01(aT);
            aT = -2f * aT * aT * aT + 3f * aT * aT;
            return aTo * aT + aFrom * (1f - aT);
        }

        // Shortest signed difference in degrees, in (-180, 180].
        public static float DeltaAngle(float aCurrent, float aTarget)
        {
            float tDelta = Repeat(aTarget - aCurrent, 360f);
            if (tDelta > 180f) tDelta -= 360f;
            return tDelta;
        }
    }

    public static class Random
    {
        private static System.Random pRandom = new System.Random();
        private static int pSeed;

        public static int seed
        {
            get { return pSeed; }
            set
            {
                pSeed = value;
                pRandom = new System.Random(value);
            }
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return pRandom.Next(0x1000001) / (float)0x1000000; }
        }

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

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 tPoint = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (tPoint.sqrMagnitude <= 1f) return tPoint;
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 tPoint = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (tPoint.sqrMagnitude <= 1f) return tPoint;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 tPoint = insideUnitSphere;
                    if (tPoint.sqrMagnitude > 1e-4f) return tPoint.normalized;
                }
            }
        }
    }
}
