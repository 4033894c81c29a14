// Stand-in for Unity's rendering, quality, screen, cursor and IMGUI API (Renderer, Material, Mesh, Light, Camera, QualitySettings, Screen, Cursor, GUI): plain state, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        public bool enabled = true;
        Material[] m_Materials = new Material[0];
        // Materials this renderer made (or was given through .material) — Unity's per-renderer instances; a copy makes its own.
        [NonSerialized] Material[] owned;

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); owned = null; }
        }
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { m_Materials = m_Materials.Length == 0 ? new Material[1] : (Material[])m_Materials.Clone(); m_Materials[0] = value; }
        }
        Material Instance(int i)
        {
            if (owned == null || owned.Length != m_Materials.Length) Array.Resize(ref owned, m_Materials.Length);
            Material m = m_Materials[i];
            if (m == null || ReferenceEquals(owned[i], m)) return m;
            Material copy = new Material(m); copy.name = m.name + " (Instance)";
            m_Materials = (Material[])m_Materials.Clone(); // copy on write: an Instantiate copy may share the array
            m_Materials[i] = owned[i] = copy;
            return copy;
        }
        public Material material
        {
            get { return m_Materials.Length > 0 ? Instance(0) : null; }
            set { sharedMaterial = value; if (owned == null || owned.Length != m_Materials.Length) Array.Resize(ref owned, m_Materials.Length); owned[0] = value; }
        }
        public Material[] materials
        {
            get { var r = new Material[m_Materials.Length]; for (int i = 0; i < r.Length; i++) r[i] = Instance(i); return r; }
            set { sharedMaterials = value; owned = (Material[])m_Materials.Clone(); }
        }
        // No cameras draw anything: a renderer counts as visible while it is enabled on an active object.
        public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
        [NonSerialized] bool m_WasVisible;
        // After LateUpdate, as the cameras render: OnBecameVisible / OnBecameInvisible go to the renderer's object when isVisible changed.
        internal static void SendVisibility()
        {
            foreach (GameObject g in Engine.SceneObjects())
                foreach (Renderer r in g.GetComponents<Renderer>())
                    if (r.isVisible != r.m_WasVisible) { r.m_WasVisible = !r.m_WasVisible; Engine.Send(g, r.m_WasVisible ? "OnBecameVisible" : "OnBecameInvisible", null, false, SendMessageOptions.DontRequireReceiver); }
        }
    }

    public partial class MeshRenderer : Renderer { }

    public partial class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        float[] m_BlendShapeWeights = new float[0];
        public void SetBlendShapeWeight(int index, float value)
        {
            var w = (float[])m_BlendShapeWeights.Clone(); // copy on write: an Instantiate copy may share the array
            if (index >= w.Length) Array.Resize(ref w, index + 1);
            w[index] = value; m_BlendShapeWeights = w;
        }
        public float GetBlendShapeWeight(int index) { return index >= 0 && index < m_BlendShapeWeights.Length ? m_BlendShapeWeights[index] : 0f; }
    }

    public partial class Shader : Object
    {
        /// <summary>
        /// Unity returns null when no shader has that name; this stub never fails and always hands
        /// back a new Shader that carries the requested name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public partial class Texture : Object { public int width, height; }
    public partial class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

    public partial class Material : Object
    {
        public Shader shader;
        public int renderQueue = 2000;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture> { { "_MainTex", null } };
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            keywords = new HashSet<string>(source.keywords);
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        /// <summary>
        /// In Unity this asks the material's shader whether it declares the property. This stub
        /// only knows "_Color", "_MainTex" and the names passed to SetColor or SetTexture, so
        /// setting any name makes HasProperty true for it.
        /// </summary>
        public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName); }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : default(Color); }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
        public string[] shaderKeywords { get { var a = new string[keywords.Count]; keywords.CopyTo(a); return a; } }
    }

    public partial class Mesh : Object
    {
        public int blendShapeCount;
        public Mesh() { }
        internal Mesh CopyMesh() { return new Mesh { name = name + " Instance", blendShapeCount = blendShapeCount }; }
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] Mesh ownMesh;
        // Like Unity, reading .mesh gives this filter its own copy once; assigning .mesh uses the given mesh as its own.
        public Mesh mesh
        {
            get { if (sharedMesh != null && !ReferenceEquals(ownMesh, sharedMesh)) sharedMesh = ownMesh = sharedMesh.CopyMesh(); return sharedMesh; }
            set { sharedMesh = ownMesh = value; }
        }
    }

    public partial class Sprite : Object { }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

    public partial class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float intensity = 1f;
        public LightShadows shadows = LightShadows.None;
        public Color color = Color.white;
        public float range = 10f;
    }

    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        float[] m_LayerCullDistances = new float[32];
        public float[] layerCullDistances
        {
            get { return (float[])m_LayerCullDistances.Clone(); }
            set { if (value == null || value.Length != 32) throw new ArgumentException("Array needs to contain exactly 32 floats for layerCullDistances."); m_LayerCullDistances = (float[])value.Clone(); }
        }
        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    var c = o as Camera;
                    if (c != null && c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }
    }

    public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }

    public partial class QualitySettings : Object
    {
        // Unity's default quality levels, with their anti-aliasing, anisotropic filtering, shadow distance and vsync.
        static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static readonly int[] presetAA = { 0, 0, 0, 0, 2, 2 };
        static readonly AnisotropicFiltering[] presetAF = { AnisotropicFiltering.Disable, AnisotropicFiltering.Disable, AnisotropicFiltering.Enable, AnisotropicFiltering.Enable, AnisotropicFiltering.Enable, AnisotropicFiltering.ForceEnable };
        static readonly float[] presetShadowDistance = { 15f, 20f, 20f, 40f, 70f, 150f };
        static readonly int[] presetVSync = { 0, 0, 1, 1, 1, 1 };

        static int level, aa, vsync;
        public static AnisotropicFiltering anisotropicFiltering;
        public static float shadowDistance;
        static QualitySettings() { Reset(); }
        internal static void Reset() { SetQualityLevel(levelNames.Length - 1); } // a standalone build starts on the top level

        public static string[] names { get { return (string[])levelNames.Clone(); } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            if (index < 0 || index >= levelNames.Length) return;
            level = index; aa = presetAA[index]; anisotropicFiltering = presetAF[index];
            shadowDistance = presetShadowDistance[index]; vsync = presetVSync[index];
        }
        // Only 0, 2, 4 and 8 are valid; other values fall to the next lower valid one.
        public static int antiAliasing { get { return aa; } set { aa = value >= 8 ? 8 : value >= 4 ? 4 : value >= 2 ? 2 : 0; } }
        public static int vSyncCount { get { return vsync; } set { vsync = Math.Max(0, Math.Min(2, value)); } }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public partial class Screen
    {
        static Resolution R(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }
        // The display's modes, smallest first like Unity; the last one is the desktop mode. A test may put another display's list here.
        public static Resolution[] modes = { R(800, 600), R(1024, 768), R(1280, 720), R(1280, 1024), R(1366, 768), R(1600, 900), R(1920, 1080) };
        public static Resolution[] resolutions { get { return (Resolution[])modes.Clone(); } }
        /// <summary>
        /// Unity exposes these as read-only properties that change only through SetResolution. This
        /// stub makes them plain writable fields, and Reset puts them back to 1024 x 768 windowed.
        /// </summary>
        public static int width = 1024, height = 768;
        public static bool fullScreen;
        internal static void Reset() { width = 1024; height = 768; fullScreen = false; }
        public static Resolution currentResolution { get { return fullScreen ? R(width, height) : modes[modes.Length - 1]; } }
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
        /// <summary>
        /// The preferred refresh rate is ignored here, though Unity uses it for the fullscreen
        /// mode. currentResolution in this stub always reports 60 Hz.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public partial class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
        internal static void Reset() { visible = true; lockState = CursorLockMode.None; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public partial class GUIStyleState { public Color textColor = Color.black; }

    public partial class GUIStyle
    {
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public int fontSize;
        public FontStyle fontStyle = FontStyle.Normal;
        public bool richText, wordWrap;
        public GUIStyleState normal = new GUIStyleState();
    }

    public partial class GUI
    {
        // The texts drawn by GUI.Label during the current OnGUI pass (the engine calls BeginFrame before it).
        public static List<string> labels = new List<string>();
        public static void BeginFrame() { labels.Clear(); }
        public static void Label(Rect position, string text) { labels.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }

    public static partial class Engine
    {
        /// <summary>Puts the static state of the leaf stand-ins (quality, screen, cursor, IMGUI labels, event systems) back to start-up values.</summary>
        public static void ResetLeafState()
        {
            QualitySettings.Reset(); Screen.Reset(); Cursor.Reset(); GUI.labels.Clear();
            UnityEngine.EventSystems.EventSystem.ResetAll();
        }
    }
}
