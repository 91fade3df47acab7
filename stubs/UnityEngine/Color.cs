// Stand-in for Unity's maths types: Color, Color32 and Rect with Unity 4 behaviour.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float aR, float aG, float aB, float aA)
        {
            r = aR;
            g = aG;
            b = aB;
            a = aA;
        }

        public Color(float aR, float aG, float aB)
        {
            r = aR;
            g = aG;
            b = aB;
            a = 1f;
        }

        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
        public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
        public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        public static Color Lerp(Color aFrom, Color aTo, float aT)
        {
            aT = Mathf.Clamp01(aT);
            return new Color(
                aFrom.r + (aTo.r - aFrom.r) * aT,
                aFrom.g + (aTo.g - aFrom.g) * aT,
                aFrom.b + (aTo.b - aFrom.b) * aT,
                aFrom.a + (aTo.a - aFrom.a) * aT);
        }

        public static Color operator +(Color aA, Color aB) { return new Color(aA.r + aB.r, aA.g + aB.g, aA.b + aB.b, aA.a + aB.a); }
        public static Color operator -(Color aA, Color aB) { return new Color(aA.r - aB.r, aA.g - aB.g, aA.b - aB.b, aA.a - aB.a); }
        public static Color operator *(Color aA, Color aB) { return new Color(aA.r * aB.r, aA.g * aB.g, aA.b * aB.b, aA.a * aB.a); }
        public static Color operator *(Color aA, float aD) { return new Color(aA.r * aD, aA.g * aD, aA.b * aD, aA.a * aD); }
        public static Color operator *(float aD, Color aA) { return new Color(aA.r * aD, aA.g * aD, aA.b * aD, aA.a * aD); }
        public static Color operator /(Color aA, float aD) { return new Color(aA.r / aD, aA.g / aD, aA.b / aD, aA.a / aD); }
        public static bool operator ==(Color aLhs, Color aRhs) { return (Vector4)aLhs == (Vector4)aRhs; }
        public static bool operator !=(Color aLhs, Color aRhs) { return !(aLhs == aRhs); }

        public static implicit operator Vector4(Color aColor) { return new Vector4(aColor.r, aColor.g, aColor.b, aColor.a); }
        public static implicit operator Color(Vector4 aV) { return new Color(aV.x, aV.y, aV.z, aV.w); }

        public override bool Equals(object aOther)
        {
            if (!(aOther is Color)) return false;
            Color tOther = (Color)aOther;
            return r.Equals(tOther.r) && g.Equals(tOther.g) && b.Equals(tOther.b) && a.Equals(tOther.a);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }

        public override string ToString()
        {
            return "RGBA(" + r.ToString("F3", CultureInfo.InvariantCulture) + ", " + g.ToString("F3", CultureInfo.InvariantCulture) + ", " + b.ToString("F3", CultureInfo.InvariantCulture) + ", " + a.ToString("F3", CultureInfo.InvariantCulture) + ")";
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte aR, byte aG, byte aB, byte aA)
        {
            r = aR;
            g = aG;
            b = aB;
            a = aA;
        }

        public static implicit operator Color32(Color aColor)
        {
            return new Color32(ToByte(aColor.r), ToByte(aColor.g), ToByte(aColor.b), ToByte(aColor.a));
        }

        public static implicit operator Color(Color32 aColor)
        {
            return new Color(aColor.r / 255f, aColor.g / 255f, aColor.b / 255f, aColor.a / 255f);
        }

        private static byte ToByte(float aValue)
        {
            return (byte)Mathf.RoundToInt(Mathf.Clamp01(aValue) * 255f);
        }

        public override string ToString()
        {
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float aX, float aY, float aWidth, float aHeight)
        {
            x = aX;
            y = aY;
            width = aWidth;
            height = aHeight;
        }

        // Setting a min edge keeps the opposite edge where it was.
        public float xMin
        {
            get { return x; }
            set
            {
                float tMax = xMax;
                x = value;
                width = tMax - x;
            }
        }

        public float yMin
        {
            get { return y; }
            set
            {
                float tMax = yMax;
                y = value;
                height = tMax - y;
            }
        }

        public float xMax
        {
            get { return x + width; }
            set { width = value - x; }
        }

        public float yMax
        {
            get { return y + height; }
            set { height = value - y; }
        }

        public bool Contains(Vector2 aPoint)
        {
            return aPoint.x >= xMin && aPoint.x < xMax && aPoint.y >= yMin && aPoint.y < yMax;
        }

        public bool Contains(Vector3 aPoint)
        {
            return aPoint.x >= xMin && aPoint.x < xMax && aPoint.y >= yMin && aPoint.y < yMax;
        }

        public static bool operator ==(Rect aLhs, Rect aRhs)
        {
            return aLhs.x == aRhs.x && aLhs.y == aRhs.y && aLhs.width == aRhs.width && aLhs.height == aRhs.height;
        }

        public static bool operator !=(Rect aLhs, Rect aRhs) { return !(aLhs == aRhs); }

        public override bool Equals(object aOther)
        {
            return aOther is Rect && this == (Rect)aOther;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, width, height);
        }

        public override string ToString()
        {
            return "(x:" + x.ToString("F2", CultureInfo.InvariantCulture) + ", y:" + y.ToString("F2", CultureInfo.InvariantCulture) + ", width:" + width.ToString("F2", CultureInfo.InvariantCulture) + ", height:" + height.ToString("F2", CultureInfo.InvariantCulture) + ")";
        }
    }
}
