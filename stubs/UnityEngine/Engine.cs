// Not a Unity type: the stand-in's frame loop, which a host or test ticks, and the life cycle it drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every registered script, collider, rigidbody, coroutine, delayed destroy and pending
    /// Invoke in static lists, which each Tick walks once. Components enter through Register unless
    /// their object belongs to an asset tree. ChangeActivation and ChangeEnabled record
    /// isActiveAndEnabled before a change and compare it afterwards, so that Awake, OnEnable and
    /// OnDisable are sent only on a real transition. Script methods are found by name through
    /// reflection and cached per type, including a null result for a missing method. Reset destroys
    /// the scene and empties every list.
    /// </summary>
    public static class Engine
    {
        static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static List<Collider> sColliders = new List<Collider>();
        internal static List<Rigidbody> sBodies = new List<Rigidbody>();
        static List<Coroutine> sCoroutines = new List<Coroutine>();
        static List<KeyValuePair<float, Object>> sDestroys = new List<KeyValuePair<float, Object>>();
        static List<Tuple<float, MonoBehaviour, string>> sInvokes = new List<Tuple<float, MonoBehaviour, string>>();
        static Dictionary<Tuple<Type, string>, MethodInfo> sMethods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal static string sPendingLevel;

        /// <summary>Runs one frame: Start, FixedUpdate, physics, Update, coroutines and Invoke, LateUpdate, destroys.</summary>
        public static void Tick(float aDeltaTime)
        {
            Time.BeginFrame(aDeltaTime);
            foreach (MonoBehaviour lBehaviour in Live())
                if (!lBehaviour.pStarted) { lBehaviour.pStarted = true; Call(lBehaviour, "Start"); }
            // Each Tick makes exactly one FixedUpdate pass and one rigidbody step, whatever
            // aDeltaTime is; Unity runs as many fixed steps as the elapsed time holds, which can
            // be zero or several.
            foreach (MonoBehaviour lBehaviour in Live()) if (lBehaviour.pStarted) Call(lBehaviour, "FixedUpdate");
            foreach (Rigidbody lBody in sBodies.ToArray())
                if (lBody.gameObject.activeInHierarchy) lBody.Step(Time.fixedDeltaTime);
            foreach (MonoBehaviour lBehaviour in Live()) if (lBehaviour.pStarted) Call(lBehaviour, "Update");
            RunCoroutines();
            foreach (var lInvoke in sInvokes.Where(i => i.Item1 <= Time.time).ToArray())
            {
                sInvokes.Remove(lInvoke);
                if (lInvoke.Item2) Call(lInvoke.Item2, lInvoke.Item3);
            }
            foreach (MonoBehaviour lBehaviour in Live()) if (lBehaviour.pStarted) Call(lBehaviour, "LateUpdate");
            foreach (var lDestroy in sDestroys.Where(d => d.Key <= Time.time).ToArray())
            {
                sDestroys.Remove(lDestroy);
                Object.DestroyImmediate(lDestroy.Value);
            }
            if (sPendingLevel != null) LoadLevelNow();
            Input.EndFrame();
        }

        /// <summary>The system's pause or resume: OnApplicationPause to every active script.</summary>
        public static void ApplicationPause(bool aPaused)
        {
            foreach (MonoBehaviour lBehaviour in Live())
            {
                MethodInfo lMethod = FindMethod(lBehaviour.GetType(), "OnApplicationPause");
                if (lMethod != null && lMethod.GetParameters().Length == 1) Call(lBehaviour, lMethod, new object[] { aPaused });
            }
        }

        /// <summary>Empties the scene and resets time, input and the loaded level.</summary>
        public static void Reset()
        {
            foreach (GameObject lObject in GameObject.sScene.ToArray())
                if (lObject.transform.parent == null) Object.DestroyImmediate(lObject);
            GameObject.sScene.Clear();
            sBehaviours.Clear();
            sColliders.Clear();
            sBodies.Clear();
            sCoroutines.Clear();
            sDestroys.Clear();
            sInvokes.Clear();
            sPendingLevel = null;
            Application.sLoadedLevel = "";
            Time.Reset();
            Input.Reset();
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (MonoBehaviour lBehaviour in sBehaviours.ToArray())
                if (lBehaviour.isActiveAndEnabled) yield return lBehaviour;
        }

        /// <summary>
        /// The level name changes, and root objects not marked by DontDestroyOnLoad are destroyed,
        /// but no scene content is loaded; Unity also creates the new level's objects.
        /// </summary>
        static void LoadLevelNow()
        {
            Application.sLoadedLevel = sPendingLevel;
            sPendingLevel = null;
            foreach (GameObject lObject in GameObject.sScene.ToArray())
                if (lObject.transform.parent == null && !lObject.pDontDestroy) Object.DestroyImmediate(lObject);
        }

        internal static void Register(Component aComponent)
        {
            if (aComponent.gameObject.pIsAsset) return;
            if (aComponent is MonoBehaviour lBehaviour) sBehaviours.Add(lBehaviour);
            if (aComponent is Collider lCollider) sColliders.Add(lCollider);
            if (aComponent is Rigidbody lBody) sBodies.Add(lBody);
        }

        internal static void Unregister(Component aComponent)
        {
            if (aComponent is MonoBehaviour lBehaviour) sBehaviours.Remove(lBehaviour);
            if (aComponent is Collider lCollider) sColliders.Remove(lCollider);
            if (aComponent is Rigidbody lBody) sBodies.Remove(lBody);
        }

        internal static void ScheduleDestroy(Object anObject, float aTime) { sDestroys.Add(new KeyValuePair<float, Object>(aTime, anObject)); }

        internal static MethodInfo FindMethod(Type aType, string aName)
        {
            var lKey = Tuple.Create(aType, aName);
            if (sMethods.TryGetValue(lKey, out MethodInfo lMethod)) return lMethod;
            for (Type t = aType; t != null && lMethod == null; t = t.BaseType)
                lMethod = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == aName && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            sMethods[lKey] = lMethod;
            return lMethod;
        }

        static void Call(MonoBehaviour aBehaviour, string aName)
        {
            MethodInfo lMethod = FindMethod(aBehaviour.GetType(), aName);
            if (lMethod != null && lMethod.GetParameters().Length == 0) Call(aBehaviour, lMethod, null);
        }

        /// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
        internal static object Call(MonoBehaviour aBehaviour, MethodInfo aMethod, object[] anArgs)
        {
            try { return aMethod.Invoke(aBehaviour, anArgs); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        internal static void Awaken(MonoBehaviour aBehaviour)
        {
            if (aBehaviour.pAwoken) return;
            aBehaviour.pAwoken = true;
            Call(aBehaviour, "Awake");
            if (aBehaviour.isActiveAndEnabled) Call(aBehaviour, "OnEnable");
        }

        static List<MonoBehaviour> Tree(GameObject aRoot)
        {
            List<MonoBehaviour> lFound = new List<MonoBehaviour>();
            Stack<Transform> lOpen = new Stack<Transform>();
            lOpen.Push(aRoot.transform);
            while (lOpen.Count > 0)
            {
                Transform lCurrent = lOpen.Pop();
                lFound.AddRange(lCurrent.gameObject.pComponents.OfType<MonoBehaviour>());
                for (int i = lCurrent.pChildren.Count - 1; i >= 0; i--) lOpen.Push(lCurrent.pChildren[i]);
            }
            return lFound;
        }

        internal static void WakeTree(GameObject aRoot)
        {
            foreach (MonoBehaviour lBehaviour in Tree(aRoot))
                if (!lBehaviour.pAwoken && lBehaviour.gameObject.activeInHierarchy) Awaken(lBehaviour);
        }

        /// <summary>Applies an activity change and sends Awake, OnEnable and OnDisable as Unity would.</summary>
        internal static void ChangeActivation(GameObject aRoot, Action aChange)
        {
            List<MonoBehaviour> lTree = Tree(aRoot);
            bool[] lWasOn = lTree.Select(b => b.isActiveAndEnabled).ToArray();
            bool[] lWasActive = lTree.Select(b => b.gameObject.activeInHierarchy).ToArray();
            aChange();
            for (int i = 0; i < lTree.Count; i++)
            {
                MonoBehaviour lBehaviour = lTree[i];
                if (lBehaviour.pDestroyed) continue;
                if (!lBehaviour.pAwoken) { if (lBehaviour.gameObject.activeInHierarchy) Awaken(lBehaviour); continue; }
                bool lOn = lBehaviour.isActiveAndEnabled;
                if (lOn && !lWasOn[i]) Call(lBehaviour, "OnEnable");
                if (!lOn && lWasOn[i]) Call(lBehaviour, "OnDisable");
                if (lWasActive[i] && !lBehaviour.gameObject.activeInHierarchy) StopCoroutines(lBehaviour, null);
            }
        }

        internal static void ChangeEnabled(MonoBehaviour aBehaviour, Action aChange)
        {
            bool lWasOn = aBehaviour.isActiveAndEnabled;
            aChange();
            if (!aBehaviour.pAwoken) return;
            bool lOn = aBehaviour.isActiveAndEnabled;
            if (lOn && !lWasOn) Call(aBehaviour, "OnEnable");
            if (!lOn && lWasOn) Call(aBehaviour, "OnDisable");
        }

        internal static void Retire(MonoBehaviour aBehaviour)
        {
            if (aBehaviour.isActiveAndEnabled && aBehaviour.pAwoken) Call(aBehaviour, "OnDisable");
            if (aBehaviour.pAwoken) Call(aBehaviour, "OnDestroy");
            StopCoroutines(aBehaviour, null);
            sInvokes.RemoveAll(i => i.Item2 == aBehaviour);
        }

        internal static void AddInvoke(MonoBehaviour aBehaviour, string aName, float aDelay)
        {
            sInvokes.Add(Tuple.Create(Time.time + aDelay, aBehaviour, aName));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour anOwner, IEnumerator aRoutine, string aName)
        {
            Coroutine lCoroutine = new Coroutine { pOwner = anOwner, pMethodName = aName };
            lCoroutine.pStack.Push(aRoutine);
            sCoroutines.Add(lCoroutine);
            Step(lCoroutine);
            return lCoroutine;
        }

        internal static void StopCoroutines(MonoBehaviour anOwner, string aName)
        {
            foreach (Coroutine lCoroutine in sCoroutines.Where(c => c.pOwner == anOwner && (aName == null || c.pMethodName == aName)).ToArray())
            {
                lCoroutine.pDone = true;
                sCoroutines.Remove(lCoroutine);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine lCoroutine in sCoroutines.ToArray())
            {
                if (lCoroutine.pDone) continue;
                if (Time.frameCount < lCoroutine.pResumeFrame || Time.time < lCoroutine.pWaitUntil) continue;
                if (lCoroutine.pWaitFor != null && !lCoroutine.pWaitFor.pDone) continue;
                Step(lCoroutine);
            }
        }

        /// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
        static void Step(Coroutine aCoroutine)
        {
            aCoroutine.pWaitFor = null;
            while (aCoroutine.pStack.Count > 0 && !aCoroutine.pDone)
            {
                IEnumerator lTop = aCoroutine.pStack.Peek();
                bool lMore;
                try { lMore = lTop.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); lMore = false; aCoroutine.pStack.Clear(); }
                if (!lMore) { if (aCoroutine.pStack.Count > 0) aCoroutine.pStack.Pop(); continue; }
                object lValue = lTop.Current;
                if (lValue is IEnumerator lNested) { aCoroutine.pStack.Push(lNested); continue; }
                // Any other yielded value waits only for the next frame. In Unity,
                // WaitForEndOfFrame resumes within the same frame and WaitForFixedUpdate resumes
                // after the next fixed step.
                aCoroutine.pResumeFrame = Time.frameCount + 1;
                aCoroutine.pWaitUntil = lValue is WaitForSeconds lWait ? Time.time + lWait.pSeconds : 0f;
                aCoroutine.pWaitFor = lValue as Coroutine;
                return;
            }
            aCoroutine.pDone = true;
            sCoroutines.Remove(aCoroutine);
        }
    }
}
