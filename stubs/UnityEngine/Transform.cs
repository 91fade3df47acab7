// Stand-in for Unity's Transform: hierarchy, world and local pose, rotation helpers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> pChildren = new List<Transform>();
        Transform pParent;
        Vector3 pLocalPosition = Vector3.zero;
        Quaternion pLocalRotation = Quaternion.identity;
        Vector3 pLocalScale = Vector3.one;

        /// <summary>Setting the parent keeps the world pose, as in Unity.</summary>
        public Transform parent
        {
            get { return pParent; }
            set
            {
                // As in Unity, an object cannot become a child of its own descendant.
                for (Transform t = value; t != null; t = t.pParent) if (t == this) return;
                Vector3 lPosition = position;
                Quaternion lRotation = rotation;
                Vector3 lScale = lossyScale;
                Engine.ChangeActivation(gameObject, () => SetParentRaw(value));
                position = lPosition;
                rotation = lRotation;
                Vector3 lParentScale = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(Divide(lScale.x, lParentScale.x), Divide(lScale.y, lParentScale.y), Divide(lScale.z, lParentScale.z));
            }
        }

        internal void SetParentRaw(Transform aParent)
        {
            if (pParent != null) pParent.pChildren.Remove(this);
            pParent = aParent;
            if (pParent != null) pParent.pChildren.Add(this);
        }

        static float Divide(float a, float b) { return b == 0f ? a : a / b; }

        public Transform root { get { return pParent == null ? this : pParent.root; } }
        public int childCount { get { return pChildren.Count; } }
        public Transform GetChild(int anIndex) { return pChildren[anIndex]; }
        /// <summary>
        /// Walks a copy of the child list taken when the loop starts, so reparenting children
        /// inside a foreach skips none of them. Unity's enumerator reads the live child list by
        /// index.
        /// </summary>
        public IEnumerator GetEnumerator() { return pChildren.ToArray().GetEnumerator(); }

        public Vector3 localPosition { get { return pLocalPosition; } set { pLocalPosition = value; } }
        public Quaternion localRotation { get { return pLocalRotation; } set { pLocalRotation = Normalize(value); } }
        public Vector3 localScale { get { return pLocalScale; } set { pLocalScale = value; } }

        public Vector3 position
        {
            get { return pParent == null ? pLocalPosition : pParent.TransformPoint(pLocalPosition); }
            set { pLocalPosition = pParent == null ? value : pParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return pParent == null ? pLocalRotation : pParent.rotation * pLocalRotation; }
            set { localRotation = pParent == null ? value : Quaternion.Inverse(pParent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return pParent == null ? pLocalScale : Vector3.Scale(pParent.lossyScale, pLocalScale); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return pLocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        static Quaternion Normalize(Quaternion q)
        {
            float lLength = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            if (lLength < 1e-12f) return Quaternion.identity;
            return new Quaternion(q.x / lLength, q.y / lLength, q.z / lLength, q.w / lLength);
        }

        public Vector3 TransformPoint(Vector3 aPoint)
        {
            Vector3 lPoint = pLocalPosition + pLocalRotation * Vector3.Scale(pLocalScale, aPoint);
            return pParent == null ? lPoint : pParent.TransformPoint(lPoint);
        }

        public Vector3 InverseTransformPoint(Vector3 aPoint)
        {
            Vector3 lPoint = pParent == null ? aPoint : pParent.InverseTransformPoint(aPoint);
            lPoint = Quaternion.Inverse(pLocalRotation) * (lPoint - pLocalPosition);
            return new Vector3(Divide(lPoint.x, pLocalScale.x), Divide(lPoint.y, pLocalScale.y), Divide(lPoint.z, pLocalScale.z));
        }

        public Vector3 TransformDirection(Vector3 aDirection) { return rotation * aDirection; }

        public void LookAt(Transform aTarget) { LookAt(aTarget.position, Vector3.up); }
        public void LookAt(Transform aTarget, Vector3 anUp) { LookAt(aTarget.position, anUp); }
        public void LookAt(Vector3 aTarget) { LookAt(aTarget, Vector3.up); }

        public void LookAt(Vector3 aTarget, Vector3 anUp)
        {
            Vector3 lDirection = aTarget - position;
            if (lDirection.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(lDirection, anUp);
        }

        /// <summary>Turns about the object's own axes, as Unity's default Space.Self.</summary>
        public void Rotate(Vector3 anEulerAngles) { localRotation = pLocalRotation * Quaternion.Euler(anEulerAngles); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 anAxis, float anAngle) { localRotation = pLocalRotation * Quaternion.AngleAxis(anAngle, anAxis); }

        /// <summary>A direct child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string aName)
        {
            Transform lCurrent = this;
            foreach (string lPart in aName.Split('/'))
            {
                Transform lNext = null;
                foreach (Transform lChild in lCurrent.pChildren)
                    if (lChild.name == lPart) { lNext = lChild; break; }
                if (lNext == null) return null;
                lCurrent = lNext;
            }
            return lCurrent;
        }

        public Transform FindChild(string aName) { return Find(aName); }
    }
}
