// Engine stand-in (not Unity): rendering, camera, canvas, lights and particles as plain holders; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum GraphicsDeviceType { OpenGL2 = 0, Direct3D9 = 1, Direct3D11 = 2, Null = 4, OpenGLES2 = 8, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Direct3D12 = 18, Vulkan = 21 }
    public enum BlendMode { Zero, One, DstColor, SrcColor, OneMinusDstColor, SrcAlpha, OneMinusSrcColor, DstAlpha, OneMinusDstAlpha, SrcAlphaSaturate, OneMinusSrcAlpha }
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
    public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
    public enum LightProbeUsage { Off, BlendProbes, UseProxyVolume = 2, CustomProvided = 4 }
    public partial class SortingGroup : Behaviour { public int sortingOrder { get; set; } public string sortingLayerName { get; set; } }
}

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }

    public partial class Renderer : Component
    {
        Material[] m_materials = new Material[] { new Material((Shader)null) };
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Unity's isVisible is true only while some camera sees the renderer; here it is just
        /// enabled on an active object, since nothing is culled.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Material material { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
        /// <summary>
        /// Unity's material getter gives this renderer its own copy; here material and
        /// sharedMaterial are the same object, so a change through either reaches every user.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        /// <summary>
        /// The array itself is handed out and kept, so editing it changes the renderer at once,
        /// while Unity returns a copy that must be assigned back.
        /// </summary>
        public Material[] materials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }
        public Material[] sharedMaterials { get { return m_materials; } set { materials = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
        public bool receiveShadows { get; set; }
        public bool castShadows { get; set; }
        /// <summary>
        /// A unit box at the transform's position whatever the mesh or sprite, where Unity gives
        /// the world-space box around the rendered geometry.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public Rendering.LightProbeUsage lightProbeUsage { get; set; }
        public bool useLightProbes { get; set; }
        public void GetPropertyBlock(MaterialPropertyBlock block) { }
        public void SetPropertyBlock(MaterialPropertyBlock block) { }
    }
    public partial class MaterialPropertyBlock
    {
        public void SetColor(string name, Color value) { }
        public void SetFloat(string name, float value) { }
        public void SetTexture(string name, Texture value) { }
        public void Clear() { }
    }
    public partial class MeshRenderer : Renderer { }
    public partial class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }
    public partial class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; } = new Mesh();
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public bool updateWhenOffscreen { get; set; }
        public float GetBlendShapeWeight(int index) { return 0f; }
        public void SetBlendShapeWeight(int index, float value) { }
        public void BakeMesh(Mesh mesh) { }
    }
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; }
    }
    public partial class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];
        public int positionCount { get { return m_positions.Length; } set { Array.Resize(ref m_positions, value); } }
        public int numPositions { get { return positionCount; } set { positionCount = value; } }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public void SetPosition(int index, Vector3 position) { if (index >= m_positions.Length) positionCount = index + 1; m_positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_positions[index]; }
        public void SetPositions(Vector3[] positions) { m_positions = (Vector3[])positions.Clone(); }
        public int GetPositions(Vector3[] positions) { Array.Copy(m_positions, positions, Math.Min(positions.Length, m_positions.Length)); return m_positions.Length; }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }
    public partial class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool emitting { get; set; } = true;
        public float minVertexDistance { get; set; } = 0.1f;
        public bool autodestruct { get; set; }
        public void Clear() { }
    }

    public partial class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var cam in Object.FindObjectsOfType<Camera>()) if (cam.CompareTag("MainCamera")) return cam;
                // Unity gives null whenever no enabled camera is tagged MainCamera; this stub does
                // so only when an object with that tag exists but holds no camera.
                if (GameObject.FindGameObjectWithTag("MainCamera") != null) return null;
                // Every scene file holds a "Main Camera"; none is written here, so one is made on first use.
                var go2 = new GameObject("Main Camera") { tag = "MainCamera" };
                return go2.AddComponent<Camera>();
            }
        }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
        public static int allCamerasCount { get { return allCameras.Length; } }
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        /// <summary>
        /// The setter is ignored, unlike Unity's custom aspect; the ratio always comes from the
        /// screen, and a zero screen height gives infinity or NaN.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get { return new Rect(0, 0, pixelWidth, pixelHeight); } set { } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public RenderTexture targetTexture { get; set; }
        public bool useOcclusionCulling { get; set; }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        /// <summary>
        /// Identity until set, not the perspective or orthographic matrix Unity builds from the
        /// field of view and clip planes.
        /// </summary>
        public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
        public Matrix4x4 worldToCameraMatrix { get { return transform.worldToLocalMatrix; } }
        public void Render() { }
        public void CopyFrom(Camera other) { fieldOfView = other.fieldOfView; orthographicSize = other.orthographicSize; orthographic = other.orthographic; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth; cullingMask = other.cullingMask; backgroundColor = other.backgroundColor; clearFlags = other.clearFlags; rect = other.rect; targetTexture = other.targetTexture; transform.position = other.transform.position; transform.rotation = other.transform.rotation; }
        public void ResetAspect() { }
        // A plain projection: world units map to pixels around the screen's centre.
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 l = transform.InverseTransformPoint(p); return new Vector3(l.x + pixelWidth / 2f, l.y + pixelHeight / 2f, l.z); }
        /// <summary>
        /// Unlike Unity, field of view, orthographic size and depth scale nothing: on an 800 by 600
        /// screen a point 10 units to the camera's right maps to x 410, y 300 at any distance.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.TransformPoint(new Vector3(p.x - pixelWidth / 2f, p.y - pixelHeight / 2f, p.z)); }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z)); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }
        /// <summary>
        /// Every ray runs along the camera's forward, so rays are parallel, where Unity's
        /// perspective rays spread from the camera through the pixel.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
        public Ray ViewportPointToRay(Vector3 p) { return new Ray(ViewportToWorldPoint(p), transform.forward); }
    }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public partial class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool pixelPerfect { get; set; }
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas { get { Canvas c = this; for (Transform t = transform.parent; t != null; t = t.parent) { var p = t.gameObject.GetComponentNoPlaceholder(typeof(Canvas)) as Canvas; if (p != null) c = p; } return c; } }
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
        public static void ForceUpdateCanvases() { }
        public static event WillRenderCanvases willRenderCanvases;
        public delegate void WillRenderCanvases();
    }
    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
    public partial class CanvasRenderer : Component
    {
        Color m_color = Color.white;
        public void SetColor(Color c) { m_color = c; }
        public Color GetColor() { return m_color; }
        public void SetAlpha(float a) { m_color.a = a; }
        public float GetAlpha() { return m_color.a; }
        public bool cull { get; set; }
        public void Clear() { }
        public void SetMaterial(Material material, int index) { }
        public void SetTexture(Texture texture) { }
    }

    public partial class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Directional;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
        public float shadowBias { get; set; } = 0.05f;
        public float shadowNormalBias { get; set; } = 0.4f;
        public LightRenderMode renderMode { get; set; }
    }
    public enum LightRenderMode { Auto, ForcePixel, ForceVertex }

    public sealed partial class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Color(Color c) { }
        public static void InvalidateState() { }
        public const int LINES = 1, TRIANGLES = 4, QUADS = 7;
    }
    public sealed partial class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public partial struct ParticleSystemMinMaxCurve
    {
        public float constant { get; set; }
        public float constantMin { get; set; }
        public float constantMax { get; set; }
        public ParticleSystemMinMaxCurve(float constant) { this.constant = constant; constantMin = constantMax = constant; }
        public static implicit operator ParticleSystemMinMaxCurve(float constant) { return new ParticleSystemMinMaxCurve(constant); }
    }
    public partial struct ParticleSystemMinMaxGradient
    {
        public Color color { get; set; }
        public ParticleSystemMinMaxGradient(Color color) { this.color = color; }
        public static implicit operator ParticleSystemMinMaxGradient(Color color) { return new ParticleSystemMinMaxGradient(color); }
    }
    public partial class ParticleSystem : Component
    {
        bool m_playing;
        public partial class MainModule
        {
            public ParticleSystemMinMaxCurve startSize { get; set; }
            public ParticleSystemMinMaxCurve startSpeed { get; set; }
            public ParticleSystemMinMaxCurve startLifetime { get; set; }
            public ParticleSystemMinMaxCurve startDelay { get; set; }
            public ParticleSystemMinMaxCurve startRotation { get; set; }
            public ParticleSystemMinMaxGradient startColor { get; set; }
            public float duration { get; set; } = 5f;
            public bool loop { get; set; } = true;
            public bool playOnAwake { get; set; } = true;
            public float simulationSpeed { get; set; } = 1f;
            public ParticleSystemSimulationSpace simulationSpace { get; set; }
            public int maxParticles { get; set; } = 1000;
        }
        public partial class EmissionModule { public bool enabled { get; set; } = true; public ParticleSystemMinMaxCurve rateOverTime { get; set; } public ParticleSystemMinMaxCurve rate { get; set; } }
        public partial class ShapeModule { public bool enabled { get; set; } public float radius { get; set; } public float angle { get; set; } }
        public partial struct EmitParams { public Vector3 position { get; set; } public Vector3 velocity { get; set; } public float startSize { get; set; } public float startLifetime { get; set; } public Color32 startColor { get; set; } }
        public MainModule main { get; } = new MainModule();
        public EmissionModule emission { get; } = new EmissionModule();
        public ShapeModule shape { get; } = new ShapeModule();
        public bool isPlaying { get { return m_playing; } }
        public bool isStopped { get { return !m_playing; } }
        public bool isPaused { get; private set; }
        public bool isEmitting { get { return m_playing; } }
        public bool IsAlive() { return m_playing; }
        public bool IsAlive(bool withChildren) { return m_playing; }
        public int particleCount { get { return 0; } }
        public float time { get; set; }
        public float duration { get { return main.duration; } }
        public bool loop { get { return main.loop; } set { main.loop = value; } }
        /// <summary>
        /// These legacy values are kept apart from main and emission, so setting startSize leaves
        /// main.startSize unchanged, whereas Unity's deprecated properties forward to the modules.
        /// </summary>
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public float startDelay { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float playbackSpeed { get; set; } = 1f;
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public bool playOnAwake { get { return main.playOnAwake; } set { main.playOnAwake = value; } }
        public void Play() { m_playing = true; isPaused = false; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { m_playing = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { Stop(); }
        /// <summary>
        /// Only isPaused changes: isPlaying stays true while paused, where Unity reports it false.
        /// </summary>
        public void Pause() { isPaused = true; }
        public void Pause(bool withChildren) { Pause(); }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public void Emit(EmitParams emitParams, int count) { }
        /// <summary>
        /// Adds t to time and ignores withChildren and restart, while Unity's Simulate by default
        /// restarts from zero and leaves the system paused.
        /// </summary>
        public void Simulate(float t) { time += t; }
        public void Simulate(float t, bool withChildren) { Simulate(t); }
        public void Simulate(float t, bool withChildren, bool restart) { Simulate(t); }
    }
    public partial class ParticleSystemRenderer : Renderer { }
}

namespace UnityEngine
{
    /// <summary>The legacy on-screen text component: holds its text (nothing is drawn).</summary>
    public partial class GUIText : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Vector2 pixelOffset { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public float tabSize { get; set; } = 4f;
        public bool richText { get; set; } = true;
        public Material material { get; set; }
    }
    public enum TextAlignment { Left, Center, Right }
}
