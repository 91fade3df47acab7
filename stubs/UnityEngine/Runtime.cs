// Stand-in for Unity's Time, Input, Screen, Application, Debug and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get; private set; } = 0.02f;
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>Unscaled: the sum of the frames' own lengths.</summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float aDeltaTime)
        {
            frameCount++;
            deltaTime = aDeltaTime * timeScale;
            // Each frame sets fixedDeltaTime to that frame's scaled length, so fixed-step code
            // runs at the frame step. In Unity, fixedDeltaTime is a separate setting, 0.02 by
            // default, that frames do not change.
            fixedDeltaTime = deltaTime;
            time += deltaTime;
            realtimeSinceStartup += aDeltaTime;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            time = 0f;
            timeScale = 1f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    /// <summary>Read by the scripts; fed by the host or a test through SetAxis and SetKey.</summary>
    public static class Input
    {
        static Dictionary<string, float> sAxes = new Dictionary<string, float>();
        static HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> sLastKeys = new HashSet<KeyCode>();

        public static void SetAxis(string aName, float aValue) { sAxes[aName] = aValue; }

        public static void SetKey(KeyCode aKey, bool aDown)
        {
            if (aDown) sKeys.Add(aKey);
            else sKeys.Remove(aKey);
        }

        /// <summary>
        /// An axis never set reads 0 here, and GetButton on a name never set gives false. Unity
        /// throws for an axis or button that is not defined in its input settings.
        /// </summary>
        public static float GetAxis(string aName) { return sAxes.TryGetValue(aName, out float lValue) ? lValue : 0f; }
        public static bool GetButton(string aName) { return GetAxis(aName) != 0f; }
        public static bool GetKey(KeyCode aKey) { return sKeys.Contains(aKey); }
        public static bool GetKey(string aName) { return GetKey(KeyOf(aName)); }
        public static bool GetKeyUp(KeyCode aKey) { return sLastKeys.Contains(aKey) && !sKeys.Contains(aKey); }
        public static bool GetKeyUp(string aName) { return GetKeyUp(KeyOf(aName)); }

        static KeyCode KeyOf(string aName) { return Enum.TryParse(aName, true, out KeyCode lKey) ? lKey : KeyCode.None; }

        internal static void EndFrame() { sLastKeys = new HashSet<KeyCode>(sKeys); }

        internal static void Reset()
        {
            sAxes.Clear();
            sKeys.Clear();
            sLastKeys.Clear();
        }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
    }

    public static class Application
    {
        internal static string sLoadedLevel = "";

        public static string loadedLevelName { get { return sLoadedLevel; } }
        public static string persistentDataPath
        {
            get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityPlayer"); }
        }

        /// <summary>At the end of the frame everything not kept by DontDestroyOnLoad is destroyed.</summary>
        public static void LoadLevel(string aName) { Engine.sPendingLevel = aName; }
    }

    /// <summary>The log goes to stderr, apart from what a program prints.</summary>
    public static class Debug
    {
        public static void Log(object aMessage) { Console.Error.WriteLine(aMessage); }
        public static void LogWarning(object aMessage) { Console.Error.WriteLine("Warning: " + aMessage); }
        public static void LogError(object aMessage) { Console.Error.WriteLine("Error: " + aMessage); }
        /// <summary>
        /// The DrawLine and DrawRay overloads do nothing here, while Unity draws these lines in the
        /// Scene view.
        /// </summary>
        public static void DrawLine(Vector3 aStart, Vector3 anEnd) { }
        public static void DrawLine(Vector3 aStart, Vector3 anEnd, Color aColor) { }
        public static void DrawLine(Vector3 aStart, Vector3 anEnd, Color aColor, float aDuration) { }
        public static void DrawRay(Vector3 aStart, Vector3 aDirection) { }
        public static void DrawRay(Vector3 aStart, Vector3 aDirection, Color aColor) { }
        public static void DrawRay(Vector3 aStart, Vector3 aDirection, Color aColor, float aDuration) { }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> sLayers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "Interface", 8 }, { "Skybox", 9 }, { "Player", 10 }, { "Destructibles", 11 }, { "Ground", 12 },
            { "Items", 13 }, { "Terrain", 14 }
        };

        public int value;

        public static implicit operator int(LayerMask aMask) { return aMask.value; }
        public static implicit operator LayerMask(int aValue) { return new LayerMask { value = aValue }; }

        public static int NameToLayer(string aName) { return sLayers.TryGetValue(aName, out int lLayer) ? lLayer : -1; }
    }
}
