// Engine stand-in (not Unity): immediate-mode GUI, gizmos, utilities (JsonUtility, ColorUtility, RectTransformUtility) and small engine services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextClipping { Overflow, Clip }
    public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public partial class GUIContent
    {
        public string text { get; set; }
        public Texture image { get; set; }
        public string tooltip { get; set; }
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public static GUIContent none { get { return new GUIContent(""); } }
    }
    public partial class GUIStyleState { public Color textColor { get; set; } public Texture2D background { get; set; } }
    public partial class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }
    public partial class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Copies only fontSize, alignment, fontStyle and wordWrap. Unity's copy constructor copies
        /// every property of the other style, so colors, padding, margins and the state backgrounds
        /// are lost here.
        /// </summary>
        public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; alignment = other.alignment; fontStyle = other.fontStyle; wordWrap = other.wordWrap; } }
        /// <summary>
        /// Makes a new blank style that carries only the name. Unity instead looks the name up in
        /// the current GUI.skin and returns that skin's style.
        /// </summary>
        public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
        public string name { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public TextClipping clipping { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; }
        public bool stretchHeight { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset border { get; set; } = new RectOffset();
        public static GUIStyle none { get { return new GUIStyle(); } }
        /// <summary>
        /// Estimates the size from the character count, with a floor of 12 on the font size. For
        /// example, "Hello" at fontSize 0 gives 5 × 12 × 0.6 = 36 wide and 12 × 1.2 = 14.4 high.
        /// Unity measures the real glyphs and adds the style's padding.
        /// </summary>
        public Vector2 CalcSize(GUIContent content) { return new Vector2((content?.text?.Length ?? 0) * Math.Max(fontSize, 12) * 0.6f, Math.Max(fontSize, 12) * 1.2f); }
        /// <summary>
        /// Always returns the height of one line and ignores width and wordWrap. Unity wraps the
        /// text at the given width and can return several lines' height.
        /// </summary>
        public float CalcHeight(GUIContent content, float width) { return Math.Max(fontSize, 12) * 1.2f; }
    }
    public partial class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
        public GUIStyle horizontalSlider { get; set; } = new GUIStyle();
        public GUIStyle horizontalSliderThumb { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
        public Font font { get; set; }
    }
    /// <summary>Immediate-mode GUI (OnGUI): nothing is drawn and nothing is pressed here.</summary>
    public partial class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { }
        public static void Label(Rect position, Texture image) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, GUIContent content) { }
        public static void Box(Rect position, Texture image) { }
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static bool Button(Rect position, GUIContent content) { return false; }
        public static bool Button(Rect position, Texture image) { return false; }
        public static bool Toggle(Rect position, bool value, string text) { return value; }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return value; }
        public static bool Toggle(Rect position, bool value, GUIContent content) { return value; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return value; }
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return value; }
        public static string TextField(Rect position, string text) { return text; }
        public static string TextField(Rect position, string text, GUIStyle style) { return text; }
        public static string TextField(Rect position, string text, int maxLength) { return text; }
        public static string TextArea(Rect position, string text) { return text; }
        public static string TextArea(Rect position, string text, GUIStyle style) { return text; }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return selected; }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style) { return selected; }
        public static int Toolbar(Rect position, int selected, string[] texts) { return selected; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void EndScrollView(bool handleScrollWheel) { }
        public static void BeginGroup(Rect position) { }
        public static void BeginGroup(Rect position, string text) { }
        public static void BeginGroup(Rect position, GUIStyle style) { }
        public static void EndGroup() { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
        /// <summary>
        /// Returns clientRect unchanged and never calls func. Unity calls the window function to
        /// draw the window's contents.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
        public static void DragWindow() { }
        public static void FocusControl(string name) { }
        public static void SetNextControlName(string name) { }
        public delegate void WindowFunction(int id);
    }
    public sealed partial class GUILayoutOption { }
    public partial class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        /// <summary>
        /// Always false. Unity's layout button returns true on the frame it is clicked.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return false; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        /// <summary>
        /// These layout options carry no value. The width or height passed in is dropped, unlike
        /// Unity, which records it for the layout pass.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float h) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxWidth(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxHeight(float h) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
    }
    public partial class GUIUtility
    {
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
        /// <summary>
        /// A plain static string. Unity reads and writes the system clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
        /// <summary>
        /// Both pivot helpers leave GUI.matrix untouched. Unity multiplies the scale or rotation
        /// into GUI.matrix.
        /// </summary>
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }
    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, DragUpdated, DragPerform, Ignore, Used }
    public partial class Event
    {
        /// <summary>
        /// One shared event that stays a Layout event until Use marks it. Unity's Event.current is
        /// null outside OnGUI and changes with each event.
        /// </summary>
        public static Event current { get; } = new Event();
        public EventType type { get; set; } = EventType.Layout;
        public Vector2 mousePosition { get; set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public int button { get; set; }
        public void Use() { type = EventType.Used; }
    }

    public partial class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }

    /// <summary>JSON of an object's public and [SerializeField] fields, as Unity's JsonUtility writes it.</summary>
    public static partial class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            // GetFields does not return private fields declared on base classes, so an inherited
            // [SerializeField] private field is skipped. Unity includes it.
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) yield return f;
        }
        static JsonNode ToNode(object v)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is string || t.IsPrimitive || v is decimal) return JsonValue.Create(JsonSerializer.SerializeToElement(v, t));
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
            // Any enumerable, a Dictionary too, is written as an array. Unity does not serialize
            // dictionaries.
            if (v is System.Collections.IEnumerable e) { var a = new JsonArray(); foreach (var x in e) a.Add(ToNode(x)); return a; }
            var o = new JsonObject();
            // Fields of any nested class are written, and a null one becomes JSON null. Unity
            // serializes only nested classes marked [Serializable] and writes them as objects
            // rather than null.
            foreach (var f in Fields(t)) o[f.Name] = ToNode(f.GetValue(v));
            return o;
        }
        static object FromNode(JsonNode n, Type t, object existing)
        {
            if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string) || t.IsPrimitive || t == typeof(decimal)) return n.Deserialize(t);
            if (t.IsEnum) return Enum.ToObject(t, n.GetValue<long>());
            if (t.IsArray)
            {
                var arr = n.AsArray(); var r = Array.CreateInstance(t.GetElementType(), arr.Count);
                for (int i = 0; i < arr.Count; i++) r.SetValue(FromNode(arr[i], t.GetElementType(), null), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var x in n.AsArray()) list.Add(FromNode(x, t.GetGenericArguments()[0], null));
                return list;
            }
            object obj = existing ?? Activator.CreateInstance(t, true);
            var jo = n.AsObject();
            foreach (var f in Fields(t)) if (jo.TryGetPropertyValue(f.Name, out var fn)) f.SetValue(obj, FromNode(fn, f.FieldType, null));
            return obj;
        }
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : ToNode(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint }); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type) { return FromNode(JsonNode.Parse(json), type, null); }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) { FromNode(JsonNode.Parse(json), objectToOverwrite.GetType(), objectToOverwrite); }
    }

    public partial class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.white;
            if (string.IsNullOrEmpty(htmlString)) return false;
            string s = htmlString.Trim();
            var named = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase) { { "red", Color.red }, { "green", Color.green }, { "blue", Color.blue }, { "white", Color.white }, { "black", Color.black }, { "yellow", Color.yellow }, { "cyan", Color.cyan }, { "magenta", Color.magenta }, { "gray", Color.gray }, { "grey", Color.gray }, { "clear", Color.clear } };
            if (named.TryGetValue(s, out var c)) { color = c; return true; }
            if (!s.StartsWith("#")) return false;
            s = s.Substring(1);
            if (s.Length == 3 || s.Length == 4) { var x = ""; foreach (char ch in s) x += new string(ch, 2); s = x; }
            if (s.Length != 6 && s.Length != 8) return false;
            if (!uint.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
            if (s.Length == 6) v = (v << 8) | 0xFF;
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }
        public static string ToHtmlStringRGB(Color color) { Color32 c = color; return string.Format("{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b); }
        public static string ToHtmlStringRGBA(Color color) { Color32 c = color; return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a); }
    }

    public sealed partial class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : new Vector2(worldPoint.x, worldPoint.y); }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // The rect is ignored, z is set to 0 and the result is always true. Unity intersects
            // the screen ray with the rectangle's plane and returns false when the ray misses it.
            worldPoint = cam != null ? cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0)) : new Vector3(screenPoint.x, screenPoint.y, 0);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var w);
            localPoint = rect != null ? (Vector2)rect.InverseTransformPoint(w) : Vector2.zero;
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var l);
            return rect != null && rect.rect.Contains(l);
        }
        /// <summary>
        /// Both overloads return empty Bounds. Unity computes the bounds of the RectTransform
        /// hierarchy.
        /// </summary>
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child) { return new Bounds(); }
        public static Bounds CalculateRelativeRectTransformBounds(Transform trans) { return new Bounds(); }
    }

    public static partial class Cursor { public static bool visible { get; set; } = true; public static CursorLockMode lockState { get; set; } }
    public enum CursorLockMode { None, Locked, Confined }
    public sealed partial class Caching
    {
        public static bool ClearCache() { return true; }
        public static bool CleanCache() { return true; }
        public static bool IsVersionCached(string url, int version) { return false; }
        public static bool IsVersionCached(string url, Hash128 hash) { return false; }
        public static bool ready { get { return true; } }
        public static long spaceFree { get { return long.MaxValue; } }
        public static long spaceOccupied { get { return 0; } }
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        public static bool compressionEnabled { get; set; }
        public static int expirationDelay { get; set; }
    }
    public partial struct Hash128
    {
        readonly string m_text;
        Hash128(string s) { m_text = s; }
        public static Hash128 Parse(string hashString) { return new Hash128(hashString); }
        /// <summary>
        /// Only the 32-bit string hash is kept, written as 32 hex digits. That hash is randomized
        /// per process on .NET Core, so the result changes between runs. Unity computes a stable
        /// 128-bit hash.
        /// </summary>
        public static Hash128 Compute(string data) { return new Hash128(((uint)(data ?? "").GetHashCode()).ToString("x32")); }
        public bool isValid { get { return !string.IsNullOrEmpty(m_text); } }
        public override string ToString() { return m_text ?? "00000000000000000000000000000000"; }
    }
    public sealed partial class Ping
    {
        public Ping(string address) { ip = address; }
        public string ip { get; }
        /// <summary>
        /// Reports done at once with time -1, so no ping is sent. Unity sends a real ping and gives
        /// the round trip in milliseconds.
        /// </summary>
        public bool isDone { get { return true; } }
        public int time { get { return -1; } }
        public void DestroyPing() { }
    }
}
