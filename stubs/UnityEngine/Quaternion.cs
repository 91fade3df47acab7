// Stand-in for Unity's maths types: Quaternion (left-handed, degrees, Euler order Z then X then Y).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float aX, float aY, float aZ, float aW)
        {
            x = aX;
            y = aY;
            z = aZ;
            w = aW;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Rotation of aZ degrees about Z, then aX about X, then aY about Y (q = qY * qX * qZ).
        public static Quaternion Euler(float aX, float aY, float aZ)
        {
            double tHalf = Math.PI / 360.0;
            double tCx = Math.Cos(aX * tHalf), tSx = Math.Sin(aX * tHalf);
            double tCy = Math.Cos(aY * tHalf), tSy = Math.Sin(aY * tHalf);
            double tCz = Math.Cos(aZ * tHalf), tSz = Math.Sin(aZ * tHalf);
            return new Quaternion(
                (float)(tCy * tSx * tCz + tSy * tCx * tSz),
                (float)(tSy * tCx * tCz - tCy * tSx * tSz),
                (float)(tCy * tCx * tSz - tSy * tSx * tCz),
                (float)(tCy * tCx * tCz + tSy * tSx * tSz));
        }

        public static Quaternion Euler(Vector3 aEuler)
        {
            return Euler(aEuler.x, aEuler.y, aEuler.z);
        }

        // Angles in [0, 360). At gimbal lock (x = +-90) z is 0 and y carries the combined turn.
        public Vector3 eulerAngles
        {
            get
            {
                double tLength = Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w);
                if (tLength < 1e-20) return Vector3.zero;
                double tX = x / tLength, tY = y / tLength, tZ = z / tLength, tW = w / tLength;

                double tM00 = 1.0 - 2.0 * (tY * tY + tZ * tZ);
                double tM01 = 2.0 * (tX * tY - tW * tZ);
                double tM02 = 2.0 * (tX * tZ + tW * tY);
                double tM10 = 2.0 * (tX * tY + tW * tZ);
                double tM11 = 1.0 - 2.0 * (tX * tX + tZ * tZ);
                double tM12 = 2.0 * (tY * tZ - tW * tX);
                double tM22 = 1.0 - 2.0 * (tX * tX + tY * tY);

                double tCosX = Math.Sqrt(tM10 * tM10 + tM11 * tM11);
                double tAngleX = Math.Atan2(-tM12, tCosX);
                double tAngleY;
                if (tCosX > 1e-5)
                    tAngleY = Math.Atan2(tM02, tM22);
                else if (tM12 < 0.0)
                    tAngleY = Math.Atan2(tM01, tM00);
                else
                    tAngleY = Math.Atan2(-tM01, tM00);

                // Z is whatever rotation remains after undoing Y and X, so Euler(result) rebuilds this rotation.
                double tHx = tAngleX * 0.5, tHy = tAngleY * 0.5;
                double tCx = Math.Cos(tHx), tSx = Math.Sin(tHx), tCy = Math.Cos(tHy), tSy = Math.Sin(tHy);
                // (qY * qX)^-1 = conjugate of (tCy*tSx, tSy*tCx, -tSy*tSx, tCy*tCx)
                double tPx = -tCy * tSx, tPy = -tSy * tCx, tPz = tSy * tSx, tPw = tCy * tCx;
                double tRz = tPw * tZ + tPx * tY - tPy * tX + tPz * tW;
                double tRw = tPw * tW - tPx * tX - tPy * tY - tPz * tZ;
                double tAngleZ = 2.0 * Math.Atan2(tRz, tRw);

                double tToDeg = 180.0 / Math.PI;
                return new Vector3(WrapDegrees(tAngleX * tToDeg), WrapDegrees(tAngleY * tToDeg), WrapDegrees(tAngleZ * tToDeg));
            }
        }

        private static float WrapDegrees(double aAngle)
        {
            double tAngle = aAngle % 360.0;
            if (tAngle < 0.0) tAngle += 360.0;
            float tResult = (float)tAngle;
            if (tResult >= 360f || Math.Abs(tResult) < 1e-5f) tResult = 0f;
            return tResult;
        }

        public static Quaternion AngleAxis(float aAngle, Vector3 aAxis)
        {
            Vector3 tAxis = aAxis.normalized;
            if (tAxis.sqrMagnitude == 0f) return identity;
            double tHalf = aAngle * (Math.PI / 360.0);
            double tSin = Math.Sin(tHalf);
            return new Quaternion((float)(tAxis.x * tSin), (float)(tAxis.y * tSin), (float)(tAxis.z * tSin), (float)Math.Cos(tHalf));
        }

        public static Quaternion LookRotation(Vector3 aForward)
        {
            return LookRotation(aForward, Vector3.up);
        }

        // The result turns +Z onto aForward and +Y as close as it can to aUp; a zero aForward gives identity.
        public static Quaternion LookRotation(Vector3 aForward, Vector3 aUp)
        {
            Vector3 tForward = aForward.normalized;
            // A zero forward gives identity here with no message, whereas Unity also logs that the
            // look rotation viewing vector is zero.
            if (tForward.sqrMagnitude == 0f) return identity;
            Vector3 tRight = Vector3.Cross(aUp, tForward);
            if (tRight.sqrMagnitude < 1e-12f) return FromToRotation(Vector3.forward, tForward);
            tRight.Normalize();
            Vector3 tUp = Vector3.Cross(tForward, tRight);
            return FromAxes(tRight, tUp, tForward);
        }

        // Quaternion of the rotation matrix whose columns are aRight, aUp, aForward (orthonormal).
        private static Quaternion FromAxes(Vector3 aRight, Vector3 aUp, Vector3 aForward)
        {
            double tM00 = aRight.x, tM10 = aRight.y, tM20 = aRight.z;
            double tM01 = aUp.x, tM11 = aUp.y, tM21 = aUp.z;
            double tM02 = aForward.x, tM12 = aForward.y, tM22 = aForward.z;
            double tTrace = tM00 + tM11 + tM22;
            double tX, tY, tZ, tW;
            if (tTrace > 0.0)
            {
                double tS = Math.Sqrt(tTrace + 1.0) * 2.0;
                tW = 0.25 * tS;
                tX = (tM21 - tM12) / tS;
                tY = (tM02 - tM20) / tS;
                tZ = (tM10 - tM01) / tS;
            }
            else if (tM00 > tM11 && tM00 > tM22)
            {
                double tS = Math.Sqrt(1.0 + tM00 - tM11 - tM22) * 2.0;
                tW = (tM21 - tM12) / tS;
                tX = 0.25 * tS;
                tY = (tM01 + tM10) / tS;
                tZ = (tM02 + tM20) / tS;
            }
            else if (tM11 > tM22)
            {
                double tS = Math.Sqrt(1.0 + tM11 - tM00 - tM22) * 2.0;
                tW = (tM02 - tM20) / tS;
                tX = (tM01 + tM10) / tS;
                tY = 0.25 * tS;
                tZ = (tM12 + tM21) / tS;
            }
            else
            {
                double tS = Math.Sqrt(1.0 + tM22 - tM00 - tM11) * 2.0;
                tW = (tM10 - tM01) / tS;
                tX = (tM02 + tM20) / tS;
                tY = (tM12 + tM21) / tS;
                tZ = 0.25 * tS;
            }
            return Normalized(tX, tY, tZ, tW);
        }

        public static Quaternion FromToRotation(Vector3 aFrom, Vector3 aTo)
        {
            Vector3 tFrom = aFrom.normalized;
            Vector3 tTo = aTo.normalized;
            if (tFrom.sqrMagnitude == 0f || tTo.sqrMagnitude == 0f) return identity;
            double tDot = Vector3.Dot(tFrom, tTo);
            if (tDot < -0.999999)
            {
                // Opposite: half turn about any axis perpendicular to aFrom.
                Vector3 tAxis = Vector3.Cross(Vector3.right, tFrom);
                if (tAxis.sqrMagnitude < 1e-6f) tAxis = Vector3.Cross(Vector3.up, tFrom);
                tAxis.Normalize();
                return new Quaternion(tAxis.x, tAxis.y, tAxis.z, 0f);
            }
            Vector3 tCross = Vector3.Cross(tFrom, tTo);
            return Normalized(tCross.x, tCross.y, tCross.z, 1.0 + tDot);
        }

        private static Quaternion Normalized(double aX, double aY, double aZ, double aW)
        {
            double tLength = Math.Sqrt(aX * aX + aY * aY + aZ * aZ + aW * aW);
            if (tLength < 1e-20) return identity;
            return new Quaternion((float)(aX / tLength), (float)(aY / tLength), (float)(aZ / tLength), (float)(aW / tLength));
        }

        public static Quaternion Inverse(Quaternion aRotation)
        {
            float tSqr = Dot(aRotation, aRotation);
            if (tSqr == 0f) return aRotation;
            float tInv = 1f / tSqr;
            return new Quaternion(-aRotation.x * tInv, -aRotation.y * tInv, -aRotation.z * tInv, aRotation.w * tInv);
        }

        static float Dot(Quaternion aA, Quaternion aB)
        {
            return aA.x * aB.x + aA.y * aB.y + aA.z * aB.z + aA.w * aB.w;
        }

        // Degrees between two rotations, in [0, 180].
        public static float Angle(Quaternion aA, Quaternion aB)
        {
            double tDot = Math.Min(Math.Abs((double)Dot(aA, aB)), 1.0);
            // Unlike Unity, which returns 0 whenever the absolute dot is above 0.999999 (the same
            // test as ==), this always takes the arc cosine, so two rotations that compare equal
            // can still give a small nonzero angle.
            return (float)(Math.Acos(tDot) * 2.0 * (180.0 / Math.PI));
        }

        public static Quaternion Lerp(Quaternion aFrom, Quaternion aTo, float aT)
        {
            double tT = Mathf.Clamp01(aT);
            double tSign = Dot(aFrom, aTo) < 0f ? -1.0 : 1.0;
            return Normalized(
                aFrom.x + (tSign * aTo.x - aFrom.x) * tT,
                aFrom.y + (tSign * aTo.y - aFrom.y) * tT,
                aFrom.z + (tSign * aTo.z - aFrom.z) * tT,
                aFrom.w + (tSign * aTo.w - aFrom.w) * tT);
        }

        public static Quaternion Slerp(Quaternion aFrom, Quaternion aTo, float aT)
        {
            double tT = Mathf.Clamp01(aT);
            Quaternion tFrom = Normalized(aFrom.x, aFrom.y, aFrom.z, aFrom.w);
            Quaternion tTo = Normalized(aTo.x, aTo.y, aTo.z, aTo.w);
            double tDot = (double)tFrom.x * tTo.x + (double)tFrom.y * tTo.y + (double)tFrom.z * tTo.z + (double)tFrom.w * tTo.w;
            double tSign = 1.0;
            if (tDot < 0.0)
            {
                tSign = -1.0;
                tDot = -tDot;
            }
            double tWeightFrom, tWeightTo;
            if (tDot > 0.9999)
            {
                tWeightFrom = 1.0 - tT;
                tWeightTo = tT;
            }
            else
            {
                double tTheta = Math.Acos(Math.Min(tDot, 1.0));
                double tSin = Math.Sin(tTheta);
                tWeightFrom = Math.Sin((1.0 - tT) * tTheta) / tSin;
                tWeightTo = Math.Sin(tT * tTheta) / tSin;
            }
            tWeightTo *= tSign;
            return Normalized(
                tFrom.x * tWeightFrom + tTo.x * tWeightTo,
                tFrom.y * tWeightFrom + tTo.y * tWeightTo,
                tFrom.z * tWeightFrom + tTo.z * tWeightTo,
                tFrom.w * tWeightFrom + tTo.w * tWeightTo);
        }

        // aLhs * aRhs rotates by aRhs first, then by aLhs.
        public static Quaternion operator *(Quaternion aLhs, Quaternion aRhs)
        {
            return new Quaternion(
                aLhs.w * aRhs.x + aLhs.x * aRhs.w + aLhs.y * aRhs.z - aLhs.z * aRhs.y,
                aLhs.w * aRhs.y + aLhs.y * aRhs.w + aLhs.z * aRhs.x - aLhs.x * aRhs.z,
                aLhs.w * aRhs.z + aLhs.z * aRhs.w + aLhs.x * aRhs.y - aLhs.y * aRhs.x,
                aLhs.w * aRhs.w - aLhs.x * aRhs.x - aLhs.y * aRhs.y - aLhs.z * aRhs.z);
        }

        public static Vector3 operator *(Quaternion aRotation, Vector3 aPoint)
        {
            float tX2 = aRotation.x * 2f, tY2 = aRotation.y * 2f, tZ2 = aRotation.z * 2f;
            float tXX = aRotation.x * tX2, tYY = aRotation.y * tY2, tZZ = aRotation.z * tZ2;
            float tXY = aRotation.x * tY2, tXZ = aRotation.x * tZ2, tYZ = aRotation.y * tZ2;
            float tWX = aRotation.w * tX2, tWY = aRotation.w * tY2, tWZ = aRotation.w * tZ2;
            return new Vector3(
                (1f - (tYY + tZZ)) * aPoint.x + (tXY - tWZ) * aPoint.y + (tXZ + tWY) * aPoint.z,
                (tXY + tWZ) * aPoint.x + (1f - (tXX + tZZ)) * aPoint.y + (tYZ - tWX) * aPoint.z,
                (tXZ - tWY) * aPoint.x + (tYZ + tWX) * aPoint.y + (1f - (tXX + tYY)) * aPoint.z);
        }

        public static bool operator ==(Quaternion aLhs, Quaternion aRhs) { return Dot(aLhs, aRhs) > 0.999999f; }
        public static bool operator !=(Quaternion aLhs, Quaternion aRhs) { return !(aLhs == aRhs); }

        public override bool Equals(object aOther)
        {
            if (!(aOther is Quaternion)) return false;
            Quaternion tOther = (Quaternion)aOther;
            return x.Equals(tOther.x) && y.Equals(tOther.y) && z.Equals(tOther.z) && w.Equals(tOther.w);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z, w);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }
}
