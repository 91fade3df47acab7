// Stand-in for Unity's Object and GameObject: names, fake null, destroy, instantiate, find, components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Object supplies the fake-null rules that scripts depend on: once destroyed, an object
    /// compares equal to null and converts to false, while the reference itself stays valid.
    /// GameObject lists each scene object in a static list. Copies are built as assets first and
    /// then registered and woken through Engine. SetActive and destruction also go through Engine,
    /// so life-cycle messages fire.
    /// </summary>
    public class Object
    {
        internal string pName = "";
        internal bool pDestroyed;
        static int sNextId;
        readonly int pId = ++sNextId;

        public virtual string name { get { return pName; } set { pName = value; } }

        static bool IsNull(Object anObject) { return ReferenceEquals(anObject, null) || anObject.pDestroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object anObject) { return !IsNull(anObject); }

        public override bool Equals(object anOther) { return anOther is Object o ? this == o : anOther == null && pDestroyed; }

        public override int GetHashCode() { return pId; }

        public override string ToString() { return name; }

        /// <summary>Removed at the end of the frame, or once the delay has passed.</summary>
        public static void Destroy(Object anObject) { Destroy(anObject, 0f); }

        public static void Destroy(Object anObject, float aDelay)
        {
            if (IsNull(anObject)) return;
            Engine.ScheduleDestroy(anObject, Time.time + aDelay);
        }

        public static void DestroyImmediate(Object anObject)
        {
            if (IsNull(anObject)) return;
            anObject.DestroyNow();
        }

        internal virtual void DestroyNow() { pDestroyed = true; }

        public static void DontDestroyOnLoad(Object anObject)
        {
            GameObject lObject = anObject as GameObject ?? (anObject as Component)?.gameObject;
            if (lObject != null) lObject.transform.root.gameObject.pDontDestroy = true;
        }

        public static Object Instantiate(Object anOriginal)
        {
            if (anOriginal is Component lComponent)
            {
                GameObject lCopy = (GameObject)Instantiate(lComponent.gameObject);
                return lCopy.GetComponent(lComponent.GetType());
            }
            GameObject lOriginal = (GameObject)anOriginal;
            GameObject lClone = lOriginal.CloneTree(null);
            lClone.name = lOriginal.name + "(Clone)";
            lClone.transform.position = lOriginal.transform.position;
            lClone.transform.rotation = lOriginal.transform.rotation;
            lClone.Activate();
            return lClone;
        }

        /// <summary>Active scene objects of the type, in an array of that type.</summary>
        public static Object[] FindObjectsOfType(Type aType)
        {
            List<Object> lFound = new List<Object>();
            foreach (GameObject lObject in GameObject.sScene.ToArray())
            {
                if (!lObject.activeInHierarchy) continue;
                if (aType.IsAssignableFrom(typeof(GameObject))) lFound.Add(lObject);
                else lFound.AddRange(lObject.pComponents.Where(c => aType.IsInstanceOfType(c)));
            }
            Array lArray = Array.CreateInstance(aType, lFound.Count);
            for (int i = 0; i < lFound.Count; i++) lArray.SetValue(lFound[i], i);
            return (Object[])lArray;
        }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> sScene = new List<GameObject>();
        internal static bool sBuildingAsset;
        static Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        internal List<Component> pComponents = new List<Component>();
        internal bool pActiveSelf = true;
        internal bool pIsAsset;
        internal bool pDontDestroy;
        Transform pTransform;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string aName)
        {
            pName = aName;
            pIsAsset = sBuildingAsset;
            if (!pIsAsset) sScene.Add(this);
            pTransform = new Transform();
            pTransform.pGameObject = this;
            pComponents.Add(pTransform);
        }

        public Transform transform { get { return pTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return pActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return pActiveSelf && !pIsAsset && !pDestroyed && (pTransform.parent == null || pTransform.parent.gameObject.activeInHierarchy); }
        }

        public Camera camera { get { return GetComponent<Camera>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public void SetActive(bool aValue)
        {
            if (pActiveSelf == aValue) return;
            Engine.ChangeActivation(this, () => pActiveSelf = aValue);
        }

        /// <summary>
        /// Only the exact name is compared, and the first active match in scene-list order wins;
        /// Unity also reads a name containing slashes as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string aName)
        {
            foreach (GameObject lObject in sScene)
                if (lObject.pName == aName && lObject.activeInHierarchy) return lObject;
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType aType)
        {
            GameObject lObject = new GameObject(aType.ToString());
            lObject.AddComponent<MeshFilter>();
            // Every shape except Sphere gets a BoxCollider here; Unity gives Capsule and Cylinder
            // a CapsuleCollider, and Plane and Quad a MeshCollider.
            if (aType == PrimitiveType.Sphere) lObject.AddComponent<SphereCollider>();
            else lObject.AddComponent<BoxCollider>();
            lObject.AddComponent<MeshRenderer>();
            return lObject;
        }

        internal static Type FindType(string aName)
        {
            if (sTypes.TryGetValue(aName, out Type lType)) return lType;
            foreach (Assembly lAssembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] lTypes;
                try { lTypes = lAssembly.GetTypes(); } catch (ReflectionTypeLoadException e) { lTypes = e.Types.Where(t => t != null).ToArray(); }
                lType = lTypes.FirstOrDefault(t => t.Name == aName && typeof(Component).IsAssignableFrom(t));
                if (lType != null) break;
            }
            if (lType != null) sTypes[aName] = lType;
            return lType;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string aTypeName)
        {
            Type lType = FindType(aTypeName);
            if (lType == null) { Debug.LogError("AddComponent: no type " + aTypeName); return null; }
            return AddComponent(lType);
        }

        public Component AddComponent(Type aType)
        {
            foreach (RequireComponent lRequire in aType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type lNeeded in new[] { lRequire.m_Type0, lRequire.m_Type1 })
                    if (lNeeded != null && GetComponent(lNeeded) == null) AddComponent(lNeeded);
            Component lComponent = (Component)Activator.CreateInstance(aType, true);
            lComponent.pGameObject = this;
            lComponent.pName = pName;
            pComponents.Add(lComponent);
            Engine.Register(lComponent);
            if (activeInHierarchy && lComponent is MonoBehaviour lBehaviour) Engine.Awaken(lBehaviour);
            return lComponent;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type aType)
        {
            foreach (Component lComponent in pComponents)
                if (aType.IsInstanceOfType(lComponent)) return lComponent;
            return null;
        }

        public Component GetComponent(string aTypeName)
        {
            Type lType = FindType(aTypeName);
            return lType == null ? null : GetComponent(lType);
        }

        public T[] GetComponents<T>() { return pComponents.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>Unity 4: components of active objects only, this object first, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> lFound = new List<T>();
            Collect(lFound);
            return lFound.ToArray();
        }

        void Collect<T>(List<T> aFound)
        {
            if (!activeInHierarchy) return;
            aFound.AddRange(pComponents.OfType<T>());
            foreach (Transform lChild in pTransform.pChildren) lChild.gameObject.Collect(aFound);
        }

        /// <summary>Calls the named method, of any access, on every MonoBehaviour here.</summary>
        public void SendMessage(string aMethodName) { SendMessage(aMethodName, null); }

        public void SendMessage(string aMethodName, object aValue)
        {
            foreach (MonoBehaviour lBehaviour in pComponents.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo lMethod = Engine.FindMethod(lBehaviour.GetType(), aMethodName);
                // A script without the method is skipped silently; with Unity's default
                // RequireReceiver option, an error is logged when no script on the object has the
                // method.
                if (lMethod == null) continue;
                object[] lArgs = lMethod.GetParameters().Length == 0 ? null : new[] { aValue };
                Engine.Call(lBehaviour, lMethod, lArgs);
            }
        }

        /// <summary>A copy of this tree with fresh components of the same types; no life cycle yet.</summary>
        internal GameObject CloneTree(Transform aParent)
        {
            GameObject lClone;
            bool lWasBuilding = sBuildingAsset;
            sBuildingAsset = true;
            try { lClone = new GameObject(pName); } finally { sBuildingAsset = lWasBuilding; }
            lClone.layer = layer;
            lClone.tag = tag;
            lClone.pActiveSelf = pActiveSelf;
            if (aParent != null) lClone.transform.SetParentRaw(aParent);
            lClone.transform.localPosition = transform.localPosition;
            lClone.transform.localRotation = transform.localRotation;
            lClone.transform.localScale = transform.localScale;
            foreach (Component lComponent in pComponents)
            {
                if (lComponent is Transform) continue;
                // Only the component type is copied: the new component keeps its constructor field
                // values, while Unity's Instantiate copies the original's serialized field values.
                Component lCopy = (Component)Activator.CreateInstance(lComponent.GetType(), true);
                lCopy.pGameObject = lClone;
                lClone.pComponents.Add(lCopy);
            }
            foreach (Transform lChild in pTransform.pChildren) lChild.gameObject.CloneTree(lClone.transform);
            return lClone;
        }

        /// <summary>Brings a built tree into the scene: registers it and wakes what is active.</summary>
        internal void Activate()
        {
            pIsAsset = false;
            sScene.Add(this);
            foreach (Component lComponent in pComponents) if (!(lComponent is Transform)) Engine.Register(lComponent);
            foreach (Transform lChild in pTransform.pChildren) lChild.gameObject.Activate();
            if (pTransform.parent == null) Engine.WakeTree(this);
        }

        internal override void DestroyNow()
        {
            if (pDestroyed) return;
            if (activeInHierarchy) Engine.ChangeActivation(this, () => pActiveSelf = false);
            foreach (Transform lChild in pTransform.pChildren.ToArray()) lChild.gameObject.DestroyNow();
            foreach (Component lComponent in pComponents.ToArray()) lComponent.DestroyNow();
            pTransform.SetParentRaw(null);
            sScene.Remove(this);
            pDestroyed = true;
        }
    }
}
