// Stand-in for Unity's maths types: Vector2, Vector3 and Vector4 with Unity 4 behaviour.
using System;
using System.Globalization;

namespace UnityEngine
{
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
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return (float)Math.Sqrt((double)x * x + (double)y * y); } }

        public Vector2 normalized
        {
            get
            {
                Vector2 tResult = this;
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

        public static float Dot(Vector2 aLhs, Vector2 aRhs)
        {
            return aLhs.x * aRhs.x + aLhs.y * aRhs.y;
        }

        public static float Distance(Vector2 aA, Vector2 aB)
        {
            return (aA - aB).magnitude;
        }

        public static Vector2 Lerp(Vector2 aFrom, Vector2 aTo, float aT)
        {
            aT = Mathf.Clamp01(aT);
            return new Vector2(aFrom.x + (aTo.x - aFrom.x) * aT, aFrom.y + (aTo.y - aFrom.y) * aT);
        }

        public static float Angle(Vector2 aFrom, Vector2 aTo)
        {
            double tDot = Math.Clamp((double)Dot(aFrom.normalized, aTo.normalized), -1.0, 1.0);
            return (float)(Math.Acos(tDot) * (180.0 / Math.PI));
        }

        public static Vector2 Scale(Vector2 aA, Vector2 aB)
        {
            return new Vector2(aA.x * aB.x, aA.y * aB.y);
        }

        public static Vector2 operator +(Vector2 aA, Vector2 aB) { return new Vector2(aA.x + aB.x, aA.y + aB.y); }
        public static Vector2 operator -(Vector2 aA, Vector2 aB) { return new Vector2(aA.x - aB.x, aA.y - aB.y); }
        public static Vector2 operator -(Vector2 aA) { return new Vector2(-aA.x, -aA.y); }
        public static Vector2 operator *(Vector2 aA, float aD) { return new Vector2(aA.x * aD, aA.y * aD); }
        public static Vector2 operator *(float aD, Vector2 aA) { return new Vector2(aA.x * aD, aA.y * aD); }
        public static Vector2 operator /(Vector2 aA, float aD) { return new Vector2(aA.x / aD, aA.y / aD); }
        public static bool operator ==(Vector2 aLhs, Vector2 aRhs) { return (aLhs - aRhs).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector2 aLhs, Vector2 aRhs) { return !(aLhs == aRhs); }

        public static implicit operator Vector2(Vector3 aV) { return new Vector2(aV.x, aV.y); }
        public static implicit operator Vector3(Vector2 aV) { return new Vector3(aV.x, aV.y, 0f); }

        public override bool Equals(object aOther)
        {
            if (!(aOther is Vector2)) return false;
            Vector2 tOther = (Vector2)aOther;
            return x.Equals(tOther.x) && y.Equals(tOther.y);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }

        public override string ToString()
        {
            return ToString("F1");
        }

        public string ToString(string aFormat)
        {
            return "(" + x.ToString(aFormat, CultureInfo.InvariantCulture) + ", " + y.ToString(aFormat, CultureInfo.InvariantCulture) + ")";
        }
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

        public Vector3(float aX, float aY)
        {
            x = aX;
            y = aY;
            z = 0f;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }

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

        public void Scale(Vector3 aScale)
        {
            x *= aScale.x;
            y *= aScale.y;
            z *= aScale.z;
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

        public static Vector3 Project(Vector3 aVector, Vector3 aOnNormal)
        {
            float tSqr = Dot(aOnNormal, aOnNormal);
            if (tSqr < 1e-15f) return zero;
            return aOnNormal * (Dot(aVector, aOnNormal) / tSqr);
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
            return ToString("F1");
        }

        public string ToString(string aFormat)
        {
            return "(" + x.ToString(aFormat, CultureInfo.InvariantCulture) + ", " + y.ToString(aFormat, CultureInfo.InvariantCulture) + ", " + z.ToString(aFormat, CultureInfo.InvariantCulture) + ")";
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

        public Vector4(float aX, float aY, float aZ)
        {
            x = aX;
            y = aY;
            z = aZ;
            w = 0f;
        }

        public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }
        public static Vector4 one { get { return new Vector4(1f, 1f, 1f, 1f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z + w * w; } }
        public float magnitude { get { return (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w); } }

        public Vector4 normalized
        {
            get
            {
                Vector4 tResult = this;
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

        public static float Dot(Vector4 aA, Vector4 aB)
        {
            return aA.x * aB.x + aA.y * aB.y + aA.z * aB.z + aA.w * aB.w;
        }

        public static float Distance(Vector4 aA, Vector4 aB)
        {
            return (aA - aB).magnitude;
        }

        public static Vector4 Lerp(Vector4 aFrom, Vector4 aTo, float aT)
        {
            aT = Mathf.Clamp01(aT);
            return aFrom + (aTo - aFrom) * aT;
        }

        public static Vector4 Scale(Vector4 aA, Vector4 aB)
        {
            return new Vector4(aA.x * aB.x, aA.y * aB.y, aA.z * aB.z, aA.w * aB.w);
        }

        public static Vector4 operator +(Vector4 aA, Vector4 aB) { return new Vector4(aA.x + aB.x, aA.y + aB.y, aA.z + aB.z, aA.w + aB.w); }
        public static Vector4 operator -(Vector4 aA, Vector4 aB) { return new Vector4(aA.x - aB.x, aA.y - aB.y, aA.z - aB.z, aA.w - aB.w); }
        public static Vector4 operator -(Vector4 aA) { return new Vector4(-aA.x, -aA.y, -aA.z, -aA.w); }
        public static Vector4 operator *(Vector4 aA, float aD) { return new Vector4(aA.x * aD, aA.y * aD, aA.z * aD, aA.w * aD); }
        public static Vector4 operator *(float aD, Vector4 aA) { return new Vector4(aA.x * aD, aA.y * aD, aA.z * aD, aA.w * aD); }
        public static Vector4 operator /(Vector4 aA, float aD) { return new Vector4(aA.x / aD, aA.y / aD, aA.z / aD, aA.w / aD); }
        public static bool operator ==(Vector4 aLhs, Vector4 aRhs) { return (aLhs - aRhs).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector4 aLhs, Vector4 aRhs) { return !(aLhs == aRhs); }

        public static implicit operator Vector4(Vector3 aV) { return new Vector4(aV.x, aV.y, aV.z, 0f); }
        public static implicit operator Vector3(Vector4 aV) { return new Vector3(aV.x, aV.y, aV.z); }
        public static implicit operator Vector4(Vector2 aV) { return new Vector4(aV.x, aV.y, 0f, 0f); }
        public static implicit operator Vector2(Vector4 aV) { return new Vector2(aV.x, aV.y); }

        public override bool Equals(object aOther)
        {
            if (!(aOther is Vector4)) return false;
            Vector4 tOther = (Vector4)aOther;
            return x.Equals(tOther.x) && y.Equals(tOther.y) && z.Equals(tOther.z) && w.Equals(tOther.w);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z, w);
        }

        public override string ToString()
        {
            return ToString("F1");
        }

        public string ToString(string aFormat)
        {
            return "(" + x.ToString(aFormat, CultureInfo.InvariantCulture) + ", " + y.ToString(aFormat, CultureInfo.InvariantCulture) + ", " + z.ToString(aFormat, CultureInfo.InvariantCulture) + ", " + w.ToString(aFormat, CultureInfo.InvariantCulture) + ")";
        }
    }
}
