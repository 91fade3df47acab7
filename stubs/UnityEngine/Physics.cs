// Stand-in for Unity's physics: rigidbody motion, colliders and raycasts. No collision response:
// the host or a test sends OnCollision*/OnTrigger* itself, as the engine would.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Rigidbody collects AddForce calls by mode until its Step. Step then turns them into velocity
    /// and position, applying gravity and the position freezes along the way. Colliders answer ray
    /// queries in world space through Intersect and NormalAt. Physics.Raycast keeps the nearest hit
    /// among the registered, enabled colliders on the masked layers.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        Vector3 pForce, pAcceleration, pImpulse, pVelocityChange;

        public float mass = 1f;
        public float angularDrag = 0.05f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// Only stored: Step reads neither this field nor collisionDetectionMode. Unity uses them
        /// to smooth drawn motion and to catch fast bodies.
        /// </summary>
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        public void AddForce(Vector3 aForce) { AddForce(aForce, ForceMode.Force); }

        /// <summary>Gathered until the next physics step, as in Unity.</summary>
        public void AddForce(Vector3 aForce, ForceMode aMode)
        {
            if (aMode == ForceMode.Force) pForce += aForce;
            else if (aMode == ForceMode.Acceleration) pAcceleration += aForce;
            else if (aMode == ForceMode.Impulse) pImpulse += aForce;
            else pVelocityChange += aForce;
        }

        /// <summary>One fixed step: forces into velocity, velocity into position.</summary>
        internal void Step(float aDeltaTime)
        {
            velocity += (pForce / mass + pAcceleration) * aDeltaTime + pImpulse / mass + pVelocityChange;
            if (useGravity) velocity += Physics.gravity * aDeltaTime;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
            transform.position += velocity * aDeltaTime;
            if (!freezeRotation && angularVelocity.sqrMagnitude > 0f)
            {
                // Angular velocity has no cap here; Unity limits it to maxAngularVelocity, which
                // defaults to 7 radians per second.
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * aDeltaTime * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
                angularVelocity *= Mathf.Clamp01(1f - angularDrag * aDeltaTime);
            }
            pForce = pAcceleration = pImpulse = pVelocityChange = Vector3.zero;
        }
    }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f;
        public float staticFriction = 0.6f;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public PhysicMaterial material;

        /// <summary>Entry distance along a unit ray, or -1 for a miss or a ray that starts inside.</summary>
        internal abstract float Intersect(Vector3 anOrigin, Vector3 aDirection);
        internal abstract Vector3 NormalAt(Vector3 aPoint, Vector3 aDirection);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        Vector3 LocalDirection(Vector3 aDirection)
        {
            Vector3 d = Quaternion.Inverse(transform.rotation) * aDirection, s = transform.lossyScale;
            return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
        }

        internal override float Intersect(Vector3 anOrigin, Vector3 aDirection)
        {
            Vector3 o = transform.InverseTransformPoint(anOrigin) - center, d = LocalDirection(aDirection), h = size * 0.5f;
            float lNear = float.NegativeInfinity, lFar = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lO = i == 0 ? o.x : i == 1 ? o.y : o.z, lD = i == 0 ? d.x : i == 1 ? d.y : d.z, lH = i == 0 ? h.x : i == 1 ? h.y : h.z;
                if (Mathf.Abs(lD) < 1e-9f) { if (lO < -lH || lO > lH) return -1f; continue; }
                float t1 = (-lH - lO) / lD, t2 = (lH - lO) / lD;
                lNear = Mathf.Max(lNear, Mathf.Min(t1, t2));
                lFar = Mathf.Min(lFar, Mathf.Max(t1, t2));
            }
            return lNear > lFar || lNear < 0f ? -1f : lNear;
        }

        internal override Vector3 NormalAt(Vector3 aPoint, Vector3 aDirection)
        {
            Vector3 p = transform.InverseTransformPoint(aPoint) - center, h = size * 0.5f, s = transform.lossyScale;
            float dx = Mathf.Abs(Mathf.Abs(p.x) - h.x) * s.x, dy = Mathf.Abs(Mathf.Abs(p.y) - h.y) * s.y, dz = Mathf.Abs(Mathf.Abs(p.z) - h.z) * s.z;
            Vector3 n = dx <= dy && dx <= dz ? new Vector3(Mathf.Sign(p.x) / s.x, 0, 0) : dy <= dz ? new Vector3(0, Mathf.Sign(p.y) / s.y, 0) : new Vector3(0, 0, Mathf.Sign(p.z) / s.z);
            return (transform.rotation * n).normalized;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        }

        internal override float Intersect(Vector3 anOrigin, Vector3 aDirection)
        {
            return Physics.RaySphere(anOrigin, aDirection, transform.TransformPoint(center), WorldRadius());
        }

        internal override Vector3 NormalAt(Vector3 aPoint, Vector3 aDirection) { return (aPoint - transform.TransformPoint(center)).normalized; }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            Vector3 lAxis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float lAxisScale = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            r = radius * (direction == 0 ? Mathf.Max(s.y, s.z) : direction == 2 ? Mathf.Max(s.x, s.y) : Mathf.Max(s.x, s.z));
            float lHalf = Mathf.Max(0f, height * lAxisScale * 0.5f - r);
            Vector3 c = transform.TransformPoint(center), w = transform.rotation * lAxis;
            a = c - w * lHalf;
            b = c + w * lHalf;
        }

        internal override float Intersect(Vector3 anOrigin, Vector3 aDirection)
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            Vector3 ba = b - a, oa = anOrigin - a;
            float lBaBa = Vector3.Dot(ba, ba);
            float lAlong = lBaBa > 0f ? Mathf.Clamp01(Vector3.Dot(oa, ba) / lBaBa) : 0f;
            if ((anOrigin - (a + ba * lAlong)).sqrMagnitude <= r * r) return -1f;
            float lBest = float.PositiveInfinity;
            if (lBaBa > 0f)
            {
                float lBaRd = Vector3.Dot(ba, aDirection), lBaOa = Vector3.Dot(ba, oa);
                float k2 = lBaBa - lBaRd * lBaRd, k1 = lBaBa * Vector3.Dot(oa, aDirection) - lBaOa * lBaRd;
                float k0 = lBaBa * Vector3.Dot(oa, oa) - lBaOa * lBaOa - r * r * lBaBa, h = k1 * k1 - k2 * k0;
                if (h >= 0f && k2 > 1e-9f)
                {
                    float t = (-k1 - Mathf.Sqrt(h)) / k2, y = lBaOa + t * lBaRd;
                    if (t >= 0f && y > 0f && y < lBaBa) lBest = t;
                }
            }
            foreach (Vector3 lEnd in new[] { a, b })
            {
                float t = Physics.RaySphere(anOrigin, aDirection, lEnd, r);
                if (t >= 0f && t < lBest) lBest = t;
            }
            return float.IsPositiveInfinity(lBest) ? -1f : lBest;
        }

        internal override Vector3 NormalAt(Vector3 aPoint, Vector3 aDirection)
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            Vector3 ba = b - a;
            float lBaBa = Vector3.Dot(ba, ba);
            float lAlong = lBaBa > 0f ? Mathf.Clamp01(Vector3.Dot(aPoint - a, ba) / lBaBa) : 0f;
            return (aPoint - (a + ba * lAlong)).normalized;
        }
    }

    public struct Ray
    {
        Vector3 pDirection;

        public Vector3 origin;
        public Vector3 direction { get { return pDirection; } set { pDirection = value.normalized; } }

        public Ray(Vector3 anOrigin, Vector3 aDirection) { origin = anOrigin; pDirection = aDirection.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider otherCollider;
    }

    public class Collision
    {
        public ContactPoint[] contacts = new ContactPoint[0];
        public Collider collider;
        public Vector3 relativeVelocity;

        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        internal static float RaySphere(Vector3 anOrigin, Vector3 aDirection, Vector3 aCenter, float aRadius)
        {
            Vector3 oc = anOrigin - aCenter;
            float c = Vector3.Dot(oc, oc) - aRadius * aRadius;
            if (c <= 0f) return -1f;
            float b = Vector3.Dot(oc, aDirection), h = b * b - c;
            if (h < 0f) return -1f;
            float t = -b - Mathf.Sqrt(h);
            return t >= 0f ? t : -1f;
        }

        /// <summary>The nearest enabled collider on the masked layers; a collider the ray starts inside is ignored.</summary>
        public static bool Raycast(Ray aRay, out RaycastHit aHit, float aDistance = float.PositiveInfinity, int aLayerMask = DefaultRaycastLayers)
        {
            aHit = new RaycastHit();
            Vector3 lDirection = aRay.direction;
            if (lDirection.sqrMagnitude < 1e-12f) return false;
            float lBest = aDistance;
            foreach (Collider lCollider in Engine.sColliders)
            {
                if (!lCollider.enabled || (aLayerMask & (1 << lCollider.gameObject.layer)) == 0 || !lCollider.gameObject.activeInHierarchy) continue;
                float t = lCollider.Intersect(aRay.origin, lDirection);
                if (t < 0f || t > lBest) continue;
                lBest = t;
                aHit.collider = lCollider;
            }
            if (aHit.collider == null) return false;
            aHit.distance = lBest;
            aHit.point = aRay.origin + lDirection * lBest;
            aHit.normal = aHit.collider.NormalAt(aHit.point, lDirection);
            return true;
        }

        public static bool Raycast(Ray aRay, float aDistance = float.PositiveInfinity, int aLayerMask = DefaultRaycastLayers)
        {
            return Raycast(aRay, out RaycastHit lHit, aDistance, aLayerMask);
        }

        public static bool Raycast(Vector3 anOrigin, Vector3 aDirection, out RaycastHit aHit, float aDistance = float.PositiveInfinity, int aLayerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(anOrigin, aDirection), out aHit, aDistance, aLayerMask);
        }

        public static bool Raycast(Vector3 anOrigin, Vector3 aDirection, float aDistance = float.PositiveInfinity, int aLayerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(anOrigin, aDirection), out RaycastHit lHit, aDistance, aLayerMask);
        }
    }
}
