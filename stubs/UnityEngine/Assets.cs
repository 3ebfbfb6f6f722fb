// Engine stand-in (not Unity): assets - Resources reads data files under a part's Resources folder; art and prefabs come back as blank placeholders.
using System;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }
        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
        public byte[] bytes { get { return m_bytes; } }
        public long dataSize { get { return m_bytes.Length; } }
        public override string ToString() { return text; }
    }

    public partial class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset { get { return m_asset; } }
    }

    public partial class Resources
    {
        static List<string> s_roots;
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        /// <summary>The folders Resources.Load reads: every "Resources" folder under the game's parts (found from the repository root).</summary>
        public static List<string> roots
        {
            get
            {
                // Unity has no such list and loads from assets packed into the build. Here the
                // list is filled once, on first use, with the Resources folders under the two part
                // folders, skipping any under obj or bin. It stays empty when no Game.csproj is
                // found above the app or working directory.
                if (s_roots == null)
                {
                    s_roots = new List<string>();
                    string root = FindRepositoryRoot();
                    if (root != null)
                        foreach (var part in new[] { "001_Network", "002_Miladex" })
                        {
                            string p = Path.Combine(root, part);
                            if (!Directory.Exists(p)) continue;
                            foreach (var d in Directory.GetDirectories(p, "Resources", SearchOption.AllDirectories))
                                if (!d.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar) && !d.Contains(Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar)) s_roots.Add(d);
                        }
                }
                return s_roots;
            }
        }
        internal static string FindRepositoryRoot()
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
            return null;
        }
        static string FindFile(string path)
        {
            string rel = path.Replace('\\', '/').TrimStart('/');
            string dir = Path.GetDirectoryName(rel) ?? "", file = Path.GetFileName(rel);
            foreach (var r in roots)
            {
                string d = Path.Combine(r, dir);
                if (!Directory.Exists(d)) continue;
                // a name with its file's extension (an asset bundle's "Player.prefab") names that file
                if (Path.GetExtension(file) == ".prefab" && File.Exists(Path.Combine(d, file))) return Path.Combine(d, file);
                foreach (var f in Directory.GetFiles(d, file + ".*"))
                {
                    string ext = Path.GetExtension(f).ToLowerInvariant();
                    if (ext == ".meta" || ext == ".cs") continue;
                    if (Path.GetFileNameWithoutExtension(f) == file) return f;
                }
            }
            return null;
        }
        static readonly string[] s_textureHints = { "texture", "sprite", "image", "img", "tex", "icon", "banner", "picture" };
        static bool LooksLikeTexturePath(string path)
        {
            var dirs = path.ToLowerInvariant().Split('/');
            // Only folder names count, not the file's own name: "UI/Icons/coin" matches through
            // "icons", while "UI/coin_icon" does not.
            for (int i = 0; i < dirs.Length - 1; i++) foreach (var h in s_textureHints) if (dirs[i].Contains(h)) return true;
            return false;
        }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance;
            string key = path + "|" + (type?.FullName ?? "");
            if (s_cache.TryGetValue(key, out var cached) && cached) return cached;
            Object result = null;
            // Where Unity returns null for a path with no asset, the branches below give a blank
            // for a missing file. With no type asked, that blank is a 2x2 texture when a folder
            // name hints at art, otherwise a blank prefab. Only a TextAsset with no file stays
            // null.
            string file = FindFile(path);
            string name = Path.GetFileName(path);
            if (file != null && file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
            {
                // A shipped prefab file holds the type name of the prefab's root component on its first line;
                // the lines after it are "inactive" when the prefab is saved with its root inactive, and
                // "field: value" for a value the prefab sets in a serialized field of that component: a
                // text or number, a comma-separated list for an array, the slot count for an array of objects
                // (or its objects' paths under the root, an empty one a blank object);
                // "/PATH Component,..." for an object under the root that the game finds by its name.
                string[] lines = File.ReadAllLines(file);
                Type rootType = Engine.FindType(lines[0].Trim());
                GameObject prefab = Prefab(name, rootType);
                foreach (string line in lines.Skip(1))
                {
                    int colon = line.IndexOf(':');
                    if (line.Trim() == "inactive") prefab.m_activeSelf = false;
                    else if (line.StartsWith("/")) PrefabChild(prefab, line.Substring(1).Trim().Split(' '));
                    else if (colon > 0 && rootType != null)
                    {
                        var field = rootType.GetField(line.Substring(0, colon).Trim(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (field != null) field.SetValue(prefab.GetComponent(rootType), PrefabValue(prefab.GetComponent(rootType), field, line.Substring(colon + 1).Trim()));
                    }
                }
                result = type != null && typeof(Component).IsAssignableFrom(type) ? (Object)prefab.GetComponent(type) : prefab;
            }
            else if (file != null && (type == null || type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type)))
                result = new TextAsset(name, File.ReadAllBytes(file));
            else if (type == null || type == typeof(Object))
                result = LooksLikeTexturePath(path) ? (Object)new Texture2D(2, 2) { name = name } : Prefab(name, null);
            else if (type == typeof(GameObject)) result = Prefab(name, null);
            else if (typeof(Component).IsAssignableFrom(type)) result = Prefab(name, type).GetComponent(type);
            else if (type == typeof(Sprite)) result = Sprite.Create(new Texture2D(2, 2) { name = name }, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            else if (type.IsAssignableFrom(typeof(Texture2D))) result = new Texture2D(2, 2);
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) result = ScriptableObject.CreateInstance(type);
            else if (typeof(TextAsset).IsAssignableFrom(type)) result = null;
            else if (Engine.BlankAsset(type) is Object blank) result = blank;
            else { try { result = (Object)Activator.CreateInstance(type, true); } catch { result = null; } }
            if (result != null) { result.name = name; s_cache[key] = result; }
            return result;
        }
        /// <summary>An object the prefab holds under its root ("/PATH Component,Component" in its file), found by its name.</summary>
        static void PrefabChild(GameObject prefab, string[] words)
        {
            GameObject child = prefab.transform.Find(words[0]).gameObject;
            foreach (string component in words.Length > 1 ? words[1].Split(',') : new string[0])
                child.GetComponent(Engine.FindType(component));
        }
        static object PrefabValue(Component owner, FieldInfo field, string text)
        {
            Type type = field.FieldType;
            if (!type.IsArray) return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
            Type element = type.GetElementType();
            if (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element))
            {
                // (or, comma-separated, the path under the root of each slot's object, a blank one for an empty path)
                string[] paths = int.TryParse(text, out int count) ? new string[count] : text.Split(',');
                var slots = Array.CreateInstance(element, paths.Length);
                // each slot on the object of that slot of another array the file fills before it (Engine.FileSharedSlots: a label toggle on its toggle)
                Engine.FileSharedSlots.TryGetValue(field.DeclaringType.FullName + "." + field.Name, out string other);
                var beside = other != null && !other.Contains('=') ? field.DeclaringType.GetField(other, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(owner) as Component[] : null;
                for (int i = 0; i < slots.Length; i++)
                {
                    var go = beside != null && i < beside.Length && beside[i] ? beside[i].gameObject
                        : string.IsNullOrEmpty(paths[i]) ? Engine.PlaceholderChild(owner.gameObject, field.Name) : owner.transform.Find(paths[i]).gameObject;
                    slots.SetValue(element == typeof(GameObject) ? (object)go : go.GetComponent(element), i);
                    Engine.WireFileCalls(owner, field.DeclaringType, field, go, i);
                }
                return slots;
            }
            string[] items = text.Length == 0 ? new string[0] : text.Split(',');
            var values = Array.CreateInstance(element, items.Length);
            for (int i = 0; i < items.Length; i++) values.SetValue(Convert.ChangeType(items[i].Trim(), element, System.Globalization.CultureInfo.InvariantCulture), i);
            return values;
        }
        /// <summary>A blank prefab: an asset GameObject named after the path; it holds the game's component of that name (or the asked type), fields filled with blanks.</summary>
        static GameObject Prefab(string name, Type component)
        {
            Type t = component;
            if (t == null)
            {
                var found = Engine.FindType(name);
                if (found != null && typeof(MonoBehaviour).IsAssignableFrom(found) && !found.IsAbstract && !Engine.s_awakening.Contains(found)) t = found;
            }
            return Engine.CreateRootWith(name, t, default(SceneManagement.Scene));
        }
        /// <summary>The art at a path (a sprite sheet) is not here: it holds the one blank that Load gives.</summary>
        public static T[] LoadAll<T>(string path) where T : Object { return Engine.BlankAsset(typeof(T)) != null && Load(path, typeof(T)) is T art ? new[] { art } : new T[0]; }
        /// <summary>
        /// Always empty, where Unity returns every asset under the folder.
        /// </summary>
        public static Object[] LoadAll(string path) { return new Object[0]; }
        public static Object[] LoadAll(string path, Type systemTypeInstance) { return new Object[0]; }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, null); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// Loads at once and completes the request before returning it; in Unity the request
        /// finishes on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { var r = new ResourceRequest { m_asset = Load(path, type) }; r.Complete(); return r; }
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Object.FindObjectsOfType<T>(true); }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.Typed(Engine.FindAll(type, true).ToArray(), type); }
        public static T GetBuiltinResource<T>(string path) where T : Object { return Load<T>(path); }
    }

    // ---- art: blank holders ----
    public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444, BGRA32, ETC_RGB4 = 34, ETC2_RGBA8 = 47, ASTC_4x4 = 48 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Shadowmap, RGB565, ARGB4444, ARGB1555, Default, ARGB2101010, DefaultHDR }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; }
        public int anisoLevel { get; set; }
        public float mipMapBias { get; set; }
        public IntPtr GetNativeTexturePtr() { return IntPtr.Zero; }
    }
    public partial class Texture2D : Texture
    {
        Color32[] m_pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; m_pixels = new Color32[Math.Max(0, width * height)]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height) { this.format = format; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        /// <summary>
        /// A new 4x4 texture on each call, whose pixels are all zero rather than white; Unity
        /// returns one shared white texture.
        /// </summary>
        public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
        public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
        public bool isReadable { get { return true; } }
        public int mipmapCount { get { return 1; } }
        /// <summary>
        /// An out-of-range index gives Color.clear, and rows wrap: with width 4, GetPixel(5, 0)
        /// reads the pixel at (1, 1). Unity clamps or repeats by wrapMode instead.
        /// </summary>
        public Color GetPixel(int x, int y) { int i = y * width + x; return i >= 0 && i < m_pixels.Length ? (Color)m_pixels[i] : Color.clear; }
        public void SetPixel(int x, int y, Color c) { int i = y * width + x; if (i >= 0 && i < m_pixels.Length) m_pixels[i] = c; }
        public Color[] GetPixels() { return m_pixels.Select(p => (Color)p).ToArray(); }
        public Color[] GetPixels(int x, int y, int w, int h) { var r = new Color[w * h]; for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j); return r; }
        public void SetPixels(Color[] colors) { for (int i = 0; i < colors.Length && i < m_pixels.Length; i++) m_pixels[i] = colors[i]; }
        public void SetPixels(int x, int y, int w, int h, Color[] colors) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]); }
        public Color32[] GetPixels32() { return (Color32[])m_pixels.Clone(); }
        public void SetPixels32(Color32[] colors) { Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length)); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int w, int h) { width = w; height = h; m_pixels = new Color32[w * h]; return true; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        /// <summary>Reads the size of a PNG or JPEG; the pixels stay blank (nothing is drawn here).</summary>
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length < 24) return false;
            // Only the first two signature bytes are checked; width and height are read big-endian
            // from the PNG header at offsets 16 and 20.
            if (data[0] == 0x89 && data[1] == 0x50) { Resize(BE(data, 16), BE(data, 20)); return true; }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) break;
                    int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
                    // A start-of-frame segment (markers C0 to C3) holds the height and then the
                    // width, two bytes each; any other segment is skipped by its length.
                    if (marker >= 0xC0 && marker <= 0xC3) { Resize((data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6]); return true; }
                    i += 2 + len;
                }
                // A JPEG with no such segment still reports true with its size unchanged, where
                // Unity returns false for data it cannot decode.
                return true;
            }
            return false;
        }
        public void LoadRawTextureData(byte[] data) { }
        public byte[] GetRawTextureData() { return new byte[width * height * 4]; }
        static int BE(byte[] d, int o) { return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3]; }
        /// <summary>
        /// Gives empty bytes, where Unity returns the encoded image; the JPG versions do the same.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
        public byte[] EncodeToJPG() { return new byte[0]; }
        public byte[] EncodeToJPG(int quality) { return new byte[0]; }
    }
    public static partial class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) { return tex.LoadImage(data); }
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) { return tex.LoadImage(data, markNonReadable); }
    }
    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth) { this.format = format; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
        public void Release() { }
        public bool IsCreated() { return true; }
        public void DiscardContents() { }
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depth) { return new RenderTexture(width, height, depth); }
        public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format) { return new RenderTexture(width, height, depth, format); }
        public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) { return new RenderTexture(width, height, depth, format, readWrite); }
        public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite, int antiAliasing) { return new RenderTexture(width, height, depth, format, readWrite) { antiAliasing = antiAliasing }; }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }
    public enum SpriteMeshType { FullRect, Tight }
    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public Vector4 border { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" }; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot, pixelsPerUnit); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) { var s = Create(texture, rect, pivot, pixelsPerUnit); s.border = border; return s; }
    }
    public partial class Shader : Object
    {
        /// <summary>
        /// Never null: every name gives a new blank shader, where Unity returns null for a shader
        /// it does not have.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        /// <summary>
        /// Uses string.GetHashCode, so the ID is not Unity's and may differ from one run to the
        /// next.
        /// </summary>
        public static int PropertyToID(string name) { return name.GetHashCode(); }
        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalColor(string name, Color value) { }
        public static void SetGlobalTexture(string name, Texture value) { }
        public static void SetGlobalVector(string name, Vector4 value) { }
        public bool isSupported { get { return true; } }
        public int renderQueue { get; set; }
    }
    public partial class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
        // the blank art's materials (no shader named) hold a blank shader, as every material in the engine holds one
        public Material(Shader shader) { this.shader = shader ?? new Shader(); }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; foreach (var kv in source.m_props) m_props[kv.Key] = kv.Value; }
        public Material(string contents) { }
        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public int renderQueue { get; set; }
        public string[] shaderKeywords { get; set; } = new string[0];
        public int passCount { get { return 1; } }
        T Get<T>(string n, T def) { return m_props.TryGetValue(n, out var v) && v is T t ? t : def; }
        /// <summary>
        /// Always true, where Unity answers from the shader's properties.
        /// </summary>
        public bool HasProperty(string n) { return true; }
        public bool HasProperty(int id) { return true; }
        public void SetColor(string n, Color c) { m_props[n] = c; }
        /// <summary>
        /// An int ID is stored under its decimal text, so SetColor(PropertyToID("_Color"), c) and
        /// GetColor("_Color") use different entries; in Unity both name the same property.
        /// </summary>
        public void SetColor(int id, Color c) { m_props[id.ToString()] = c; }
        public Color GetColor(string n) { return Get(n, Color.white); }
        public Color GetColor(int id) { return Get(id.ToString(), Color.white); }
        public void SetFloat(string n, float v) { m_props[n] = v; }
        public void SetFloat(int id, float v) { m_props[id.ToString()] = v; }
        public float GetFloat(string n) { return Get(n, 0f); }
        public float GetFloat(int id) { return Get(id.ToString(), 0f); }
        public void SetInt(string n, int v) { m_props[n] = v; }
        public int GetInt(string n) { return Get(n, 0); }
        public void SetVector(string n, Vector4 v) { m_props[n] = v; }
        public void SetVector(int id, Vector4 v) { m_props[id.ToString()] = v; }
        public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
        public void SetTexture(string n, Texture t) { m_props[n] = t; }
        public void SetTexture(int id, Texture t) { m_props[id.ToString()] = t; }
        public Texture GetTexture(string n) { return Get<Texture>(n, null); }
        public Texture GetTexture(int id) { return Get<Texture>(id.ToString(), null); }
        public void SetTextureOffset(string n, Vector2 v) { m_props[n + "_ST_offset"] = v; }
        public Vector2 GetTextureOffset(string n) { return Get(n + "_ST_offset", Vector2.zero); }
        public void SetTextureScale(string n, Vector2 v) { m_props[n + "_ST_scale"] = v; }
        public Vector2 GetTextureScale(string n) { return Get(n + "_ST_scale", Vector2.one); }
        public void SetMatrix(string n, Matrix4x4 m) { m_props[n] = m; }
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
        public bool IsKeywordEnabled(string k) { return false; }
        public void SetPass(int pass) { }
        public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.m_props) m_props[kv.Key] = kv.Value; }
    }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public partial class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public bool dynamic { get { return true; } }
        public int fontSize { get { return 14; } }
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname); }
        public bool HasCharacter(char c) { return true; }
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
        public bool GetCharacterInfo(char ch, out CharacterInfo info) { info = new CharacterInfo { advance = 10 }; return true; }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { info = new CharacterInfo { advance = Math.Max(1, size / 2) }; return true; }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style) { return GetCharacterInfo(ch, out info, size); }
    }
    public partial struct CharacterInfo { public int index; public int advance; public int size; public FontStyle style; public int glyphWidth; public int glyphHeight; }
    public partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public int vertexCount { get { return vertices.Length; } }
        public int subMeshCount { get; set; } = 1;
        /// <summary>
        /// Only vertices are merged, without the instances' matrices; triangles, uv and normals
        /// stay as they were, where Unity combines all of them.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) { subMeshCount = mergeSubMeshes ? 1 : Math.Max(1, combine.Length); vertices = combine.Where(c => c.mesh != null).SelectMany(c => c.mesh.vertices).ToArray(); }
        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void SetVertices(List<Vector3> v) { vertices = v.ToArray(); }
        public void SetTriangles(int[] t, int submesh) { triangles = t; }
    }
    public partial struct CombineInstance { public Mesh mesh { get; set; } public int subMeshIndex { get; set; } public Matrix4x4 transform { get; set; } }
    public partial class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency }; }
        /// <summary>
        /// Leaves data as it was and reports success; Unity fills it with the clip's samples.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples) { return true; }
        public bool SetData(float[] data, int offsetSamples) { return true; }
    }
    public partial class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; } = new AnimationClip[0]; }
    public partial class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name] { get { return m_overrides.TryGetValue(name, out var c) ? c : null; } set { m_overrides[name] = value; } }
        public AnimationClip this[AnimationClip clip] { get { return clip == null ? null : this[clip.name]; } set { if (clip != null) this[clip.name] = value; } }
    }
    public partial class PhysicMaterial : Object { public float bounciness { get; set; } public float dynamicFriction { get; set; } public float staticFriction { get; set; } }
    public partial class PhysicsMaterial2D : Object { public float bounciness { get; set; } public float friction { get; set; } }
}
