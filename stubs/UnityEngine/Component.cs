// Stand-in for Unity's Component, Behaviour and MonoBehaviour: shortcuts, enable, coroutines, Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject pGameObject;

        public GameObject gameObject { get { return pGameObject; } }
        public Transform transform { get { return pGameObject.transform; } }
        public override string name { get { return pGameObject.name; } set { pGameObject.name = value; } }
        public string tag { get { return pGameObject.tag; } set { pGameObject.tag = value; } }

        public Camera camera { get { return pGameObject.camera; } }
        public Rigidbody rigidbody { get { return pGameObject.rigidbody; } }
        public Collider collider { get { return pGameObject.collider; } }
        public Renderer renderer { get { return pGameObject.renderer; } }
        public Animation animation { get { return pGameObject.animation; } }
        public ParticleSystem particleSystem { get { return pGameObject.particleSystem; } }

        public T GetComponent<T>() { return pGameObject.GetComponent<T>(); }
        public Component GetComponent(Type aType) { return pGameObject.GetComponent(aType); }
        public Component GetComponent(string aTypeName) { return pGameObject.GetComponent(aTypeName); }
        public T[] GetComponents<T>() { return pGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return pGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return pGameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string aMethodName) { pGameObject.SendMessage(aMethodName); }
        public void SendMessage(string aMethodName, object aValue) { pGameObject.SendMessage(aMethodName, aValue); }

        internal override void DestroyNow()
        {
            if (pDestroyed) return;
            // A Transform is only flagged as destroyed here, with no error, and stays in its
            // GameObject's component list; Unity refuses to destroy a Transform, logs an error and
            // leaves it untouched.
            if (this is Transform) { pDestroyed = true; return; }
            if (this is MonoBehaviour lBehaviour) Engine.Retire(lBehaviour);
            Engine.Unregister(this);
            pGameObject.pComponents.Remove(this);
            pDestroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool pEnabled = true;

        public bool enabled
        {
            get { return pEnabled; }
            set
            {
                if (pEnabled == value) return;
                if (this is MonoBehaviour lBehaviour) Engine.ChangeEnabled(lBehaviour, () => pEnabled = value);
                else pEnabled = value;
            }
        }

        public bool isActiveAndEnabled { get { return pEnabled && !pDestroyed && pGameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool pAwoken;
        internal bool pStarted;

        public Coroutine StartCoroutine(IEnumerator aRoutine) { return Engine.StartCoroutine(this, aRoutine, null); }

        public Coroutine StartCoroutine(string aMethodName) { return StartCoroutine(aMethodName, null); }

        public Coroutine StartCoroutine(string aMethodName, object aValue)
        {
            var lMethod = Engine.FindMethod(GetType(), aMethodName);
            object[] lArgs = lMethod.GetParameters().Length == 0 ? null : new[] { aValue };
            return Engine.StartCoroutine(this, (IEnumerator)lMethod.Invoke(this, lArgs), aMethodName);
        }

        public void StopCoroutine(string aMethodName) { Engine.StopCoroutines(this, aMethodName); }

        public void Invoke(string aMethodName, float aDelay) { Engine.AddInvoke(this, aMethodName, aDelay); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;

        /// <summary>
        /// Only one or two required types can be given in this stub; Unity's RequireComponent also
        /// has a constructor taking a third.
        /// </summary>
        public RequireComponent(Type aType) { m_Type0 = aType; }
        public RequireComponent(Type aType, Type aType1) { m_Type0 = aType; m_Type1 = aType1; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float pSeconds;

        public WaitForSeconds(float aSeconds) { pSeconds = aSeconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour pOwner;
        internal string pMethodName;
        internal System.Collections.Generic.Stack<IEnumerator> pStack = new System.Collections.Generic.Stack<IEnumerator>();
        internal float pWaitUntil;
        internal int pResumeFrame;
        internal Coroutine pWaitFor;
        internal bool pDone;
    }
}
