// Stand-in for Unity's maths types: Vector2, Vector3 and Vector4 with Unity 4 behaviour.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Only +, a scalar *, zero and Equals exist here, so code that uses Vector2 ==, -, magnitude
    /// or other Unity members will not compile against this stub.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float aX, float aY)
        {
            x = aX;
            y = aY;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public static Vector2 operator +(Vector2 aA, Vector2 aB) { return new Vector2(aA.x + aB.x, aA.y + aB.y); }
        public static Vector2 operator *(Vector2 aA, float aD) { return new Vector2(aA.x * aD, aA.y * aD); }

        public override bool Equals(object aOther) { return aOther is Vector2 o && x == o.x && y == o.y; }

        public override int GetHashCode() { return HashCode.Combine(x, y); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float aX, float aY, float aZ)
        {
            x = aX;
            y = aY;
            z = aZ;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z); } }

        public Vector3 normalized
        {
            get
            {
                Vector3 tResult = this;
                tResult.Normalize();
                return tResult;
            }
        }

        public void Normalize()
        {
            float tMagnitude = magnitude;
            if (tMagnitude > 1e-5f)
                this = this / tMagnitude;
            else
                this = zero;
        }

        public static Vector3 Scale(Vector3 aA, Vector3 aB)
        {
            return new Vector3(aA.x * aB.x, aA.y * aB.y, aA.z * aB.z);
        }

        public static float Dot(Vector3 aLhs, Vector3 aRhs)
        {
            return aLhs.x * aRhs.x + aLhs.y * aRhs.y + aLhs.z * aRhs.z;
        }

        public static Vector3 Cross(Vector3 aLhs, Vector3 aRhs)
        {
            return new Vector3(
                aLhs.y * aRhs.z - aLhs.z * aRhs.y,
                aLhs.z * aRhs.x - aLhs.x * aRhs.z,
                aLhs.x * aRhs.y - aLhs.y * aRhs.x);
        }

        public static float Distance(Vector3 aA, Vector3 aB)
        {
            return (aA - aB).magnitude;
        }

        public static Vector3 Lerp(Vector3 aFrom, Vector3 aTo, float aT)
        {
            aT = Mathf.Clamp01(aT);
            return new Vector3(
                aFrom.x + (aTo.x - aFrom.x) * aT,
                aFrom.y + (aTo.y - aFrom.y) * aT,
                aFrom.z + (aTo.z - aFrom.z) * aT);
        }

        // Degrees in [0, 180]; 90 when either vector is (nearly) zero.
        public static float Angle(Vector3 aFrom, Vector3 aTo)
        {
            double tDot = Math.Clamp((double)Dot(aFrom.normalized, aTo.normalized), -1.0, 1.0);
            return (float)(Math.Acos(tDot) * (180.0 / Math.PI));
        }

        public static Vector3 operator +(Vector3 aA, Vector3 aB) { return new Vector3(aA.x + aB.x, aA.y + aB.y, aA.z + aB.z); }
        public static Vector3 operator -(Vector3 aA, Vector3 aB) { return new Vector3(aA.x - aB.x, aA.y - aB.y, aA.z - aB.z); }
        public static Vector3 operator -(Vector3 aA) { return new Vector3(-aA.x, -aA.y, -aA.z); }
        public static Vector3 operator *(Vector3 aA, float aD) { return new Vector3(aA.x * aD, aA.y * aD, aA.z * aD); }
        public static Vector3 operator *(float aD, Vector3 aA) { return new Vector3(aA.x * aD, aA.y * aD, aA.z * aD); }
        public static Vector3 operator /(Vector3 aA, float aD) { return new Vector3(aA.x / aD, aA.y / aD, aA.z / aD); }
        public static bool operator ==(Vector3 aLhs, Vector3 aRhs) { return (aLhs - aRhs).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 aLhs, Vector3 aRhs) { return !(aLhs == aRhs); }

        public override bool Equals(object aOther)
        {
            if (!(aOther is Vector3)) return false;
            Vector3 tOther = (Vector3)aOther;
            return x.Equals(tOther.x) && y.Equals(tOther.y) && z.Equals(tOther.z);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }

    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float aX, float aY, float aZ, float aW)
        {
            x = aX;
            y = aY;
            z = aZ;
            w = aW;
        }

        public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }
    }
}
