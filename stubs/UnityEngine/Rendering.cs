// Stand-in for Unity's cameras, lights, materials, renderers, particles, animation, audio and GL:
// plain holders of their settings; nothing is drawn or heard.

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public int cullingMask = -1;
        public float depth;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float shadowBias = 0.05f;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
    }

    public static class QualitySettings
    {
        static int sLevel = 3;

        public static void SetQualityLevel(int anIndex) { sLevel = anIndex; }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        public int passCount { get { return 1; } }

        internal Material(string aName) { pName = aName; }

        public Material(Material aSource)
        {
            pName = aSource.pName;
            mainTextureOffset = aSource.mainTextureOffset;
        }

        /// <summary>
        /// SetColor stores nothing and SetPass always reports success, while Unity sets the shader
        /// property and activates the shader pass for drawing.
        /// </summary>
        public void SetColor(string aProperty, Color aColor) { }
        public bool SetPass(int aPass) { return true; }
    }

    public class Renderer : Component
    {
        Material pShared;
        bool pOwned;

        public bool enabled = true;

        public Material sharedMaterial { get { return pShared; } set { pShared = value; pOwned = false; } }

        /// <summary>Reading gives this renderer its own copy, named "X (Instance)".</summary>
        public Material material
        {
            get
            {
                if (!pOwned)
                {
                    pShared = new Material(pShared ?? new Material("Default-Material"));
                    pShared.name += " (Instance)";
                    pOwned = true;
                }
                return pShared;
            }
            set { pShared = value; pOwned = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;

        public void BakeMesh(Mesh aMesh) { }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Unlike Unity, whose mesh getter makes a per-filter copy of the shared mesh, this returns
        /// the shared mesh itself.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;

        public void Emit(int aCount) { }
    }

    public class AnimationState
    {
        public string name;
        public float length = 1f;
    }

    public class Animation : Behaviour
    {
        string pPlaying;

        /// <summary>
        /// Any name gives a fresh state with length 1, where Unity gives null for a clip it lacks
        /// and the clip's real length otherwise.
        /// </summary>
        public AnimationState this[string aName] { get { return new AnimationState { name = aName }; } }
        public bool isPlaying { get { return pPlaying != null; } }

        public bool Play(string aName) { pPlaying = aName; return true; }
        public void CrossFade(string aName) { pPlaying = aName; }
        public void CrossFade(string aName, float aFadeLength) { pPlaying = aName; }
        public void Sample() { }
    }

    public class Animator : Behaviour { }

    public class AudioClip : Object
    {
        public float length = 1f;

        internal AudioClip(string aName) { pName = aName; }
    }

    public class AudioSource : Behaviour
    {
        bool pPlaying;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public int priority = 128;

        /// <summary>
        /// Stays true until Stop, even for a clip that does not loop, whereas in Unity it turns
        /// false once playback ends.
        /// </summary>
        public bool isPlaying { get { return pPlaying; } }

        public void Play() { pPlaying = true; }
        public void Stop() { pPlaying = false; }
    }

    public class TextAsset : Object
    {
        public string text;

        internal TextAsset(string aName, string aText) { pName = aName; text = aText; }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;

        public RenderTexture(int aWidth, int aHeight, int aDepth) { }

        public void SetGlobalShaderProperty(string aName) { }
    }

    /// <summary>Immediate-mode drawing: calls are accepted, nothing is drawn.</summary>
    public static class GL
    {
        public const int QUADS = 7;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int aMode) { }
        public static void End() { }
        public static void TexCoord2(float x, float y) { }
        public static void Vertex3(float x, float y, float z) { }
    }
}
