// Stand-in for Unity's maths types: Color, Color32 and Rect with Unity 4 behaviour.
using System;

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

        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
        public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }

        public static Color Lerp(Color aFrom, Color aTo, float aT)
        {
            aT = Mathf.Clamp01(aT);
            return new Color(
                aFrom.r + (aTo.r - aFrom.r) * aT,
                aFrom.g + (aTo.g - aFrom.g) * aT,
                aFrom.b + (aTo.b - aFrom.b) * aT,
                aFrom.a + (aTo.a - aFrom.a) * aT);
        }

        public override bool Equals(object aOther)
        {
            return aOther is Color o && r == o.r && g == o.g && b == o.b && a == o.a;
        }

        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }

        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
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

        /// <summary>
        /// Only Color32 turns into Color here; Unity also converts a Color to Color32 implicitly,
        /// clamping each channel to 0..1 and scaling it by 255.
        /// </summary>
        public static implicit operator Color(Color32 aColor)
        {
            return new Color(aColor.r / 255f, aColor.g / 255f, aColor.b / 255f, aColor.a / 255f);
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

        public static bool operator ==(Rect aLhs, Rect aRhs)
        {
            return aLhs.x == aRhs.x && aLhs.y == aRhs.y && aLhs.width == aRhs.width && aLhs.height == aRhs.height;
        }

        public static bool operator !=(Rect aLhs, Rect aRhs) { return !(aLhs == aRhs); }

        public override bool Equals(object aOther) { return aOther is Rect && this == (Rect)aOther; }

        public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
    }
}
