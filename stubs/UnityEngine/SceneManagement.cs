// Engine stand-in (not Unity): scenes are not written - loading "Name" makes a GameObject holding the game's component NameScene (else Name).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public enum UnloadSceneOptions { None, UnloadAllEmbeddedSceneObjects }

    public partial struct Scene : IEquatable<Scene>
    {
        internal int m_handle;
        internal Scene(int handle) { m_handle = handle; }
        internal SceneManager.SceneData Data { get { return SceneManager.Get(m_handle); } }
        public int handle { get { return m_handle; } }
        public string name { get { return Data?.name; } set { if (Data != null) Data.name = value; } }
        /// <summary>
        /// Made up from the name, so every scene, one from CreateScene too, reports a path under
        /// Assets/Scenes, where Unity gives the scene asset's real path or an empty one for a
        /// created scene.
        /// </summary>
        public string path { get { return Data != null ? "Assets/Scenes/" + Data.name + ".unity" : null; } }
        public int buildIndex { get { return Data != null ? Data.buildIndex : -1; } }
        public bool isLoaded { get { return Data != null && Data.loaded; } }
        public bool isDirty { get { return false; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public bool IsValid() { return Data != null; }
        public GameObject[] GetRootGameObjects()
        {
            int h = m_handle;
            return Engine.AllGameObjects().Where(g => g.transform.parent == null && g.m_scene.m_handle == h).ToArray();
        }
        public void GetRootGameObjects(List<GameObject> rootGameObjects) { rootGameObjects.Clear(); rootGameObjects.AddRange(GetRootGameObjects()); }
        public static bool operator ==(Scene a, Scene b) { return a.m_handle == b.m_handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_handle != b.m_handle; }
        public bool Equals(Scene o) { return m_handle == o.m_handle; }
        public override bool Equals(object o) { return o is Scene s && s.m_handle == m_handle; }
        public override int GetHashCode() { return m_handle; }
    }

    public partial struct SceneParameters { public LoadSceneMode loadSceneMode; }

    public partial class SceneManager
    {
        internal class SceneData { public string name; public int buildIndex = -1; public bool loaded; public int handle; }
        class PendingLoad { public string name; public int buildIndex; public LoadSceneMode mode; public AsyncOperation op; }

        static readonly Dictionary<int, SceneData> s_scenes = new Dictionary<int, SceneData>();
        static readonly List<PendingLoad> s_pending = new List<PendingLoad>();
        static int s_nextHandle = 1;
        internal static int s_loadCount;
        static int s_active;
        static int s_dontDestroy;
        static List<string> s_buildScenes = new List<string>();

        /// <summary>The scenes in build order (Unity's build settings); index i is scene i's buildIndex.</summary>
        public static IList<string> buildScenes { get { return s_buildScenes; } set { s_buildScenes = value != null ? value.ToList() : new List<string>(); } }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static SceneData Get(int handle) { return s_scenes.TryGetValue(handle, out var d) ? d : null; }
        internal static Scene DontDestroyOnLoadScene
        {
            get
            {
                if (s_dontDestroy == 0) { s_dontDestroy = s_nextHandle++; s_scenes[s_dontDestroy] = new SceneData { name = "DontDestroyOnLoad", loaded = true, handle = s_dontDestroy }; }
                return new Scene(s_dontDestroy);
            }
        }
        internal static void ResetAll() { s_scenes.Clear(); s_pending.Clear(); s_active = 0; s_dontDestroy = 0; s_loadCount = 0; }

        public static int sceneCount { get { return s_scenes.Values.Count(s => s.loaded && s.handle != s_dontDestroy); } }
        public static int sceneCountInBuildSettings { get { return s_buildScenes.Count; } }
        public static Scene GetActiveScene() { return new Scene(s_active); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = GetActiveScene(); s_active = scene.m_handle;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index) { return new Scene(s_scenes.Values.Where(s => s.loaded && s.handle != s_dontDestroy).ElementAt(index).handle); }
        public static Scene GetSceneByName(string name) { var d = s_scenes.Values.FirstOrDefault(s => s.loaded && s.name == name); return new Scene(d != null ? d.handle : 0); }
        public static Scene GetSceneByBuildIndex(int buildIndex) { var d = s_scenes.Values.FirstOrDefault(s => s.loaded && s.buildIndex == buildIndex); return new Scene(d != null ? d.handle : 0); }
        public static Scene GetSceneByPath(string scenePath) { return GetSceneByName(System.IO.Path.GetFileNameWithoutExtension(scenePath)); }
        public static Scene CreateScene(string sceneName) { var d = NewScene(sceneName, -1); return new Scene(d.handle); }
        static SceneData NewScene(string name, int buildIndex)
        {
            var d = new SceneData { name = name, buildIndex = buildIndex, loaded = true, handle = s_nextHandle++ };
            s_scenes[d.handle] = d;
            return d;
        }

        static string NameOf(int buildIndex)
        {
            if (buildIndex < 0 || buildIndex >= s_buildScenes.Count) throw new ArgumentException("Scene with build index " + buildIndex + " is not in the build settings");
            return s_buildScenes[buildIndex];
        }
        static int IndexOf(string name) { return s_buildScenes.IndexOf(name); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// A name missing from buildScenes still loads, with build index -1, where Unity refuses a
        /// scene not in the build settings and logs an error.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, IndexOf(sceneName), mode); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(NameOf(sceneBuildIndex), sceneBuildIndex, mode); }
        /// <summary>
        /// Returns a default Scene with handle 0, which no scene is given, rather than the scene
        /// being loaded as in Unity, so IsValid on the result is false.
        /// </summary>
        public static Scene LoadScene(string sceneName, LoadSceneParameters parameters) { LoadScene(sceneName, parameters.loadSceneMode); return new Scene(); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName, IndexOf(sceneName), mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Queue(NameOf(sceneBuildIndex), sceneBuildIndex, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters parameters) { return LoadSceneAsync(sceneName, parameters.loadSceneMode); }

        static AsyncOperation Queue(string name, int buildIndex, LoadSceneMode mode)
        {
            var p = new PendingLoad { name = name, buildIndex = buildIndex, mode = mode, op = new AsyncOperation() };
            s_pending.Add(p);
            return p.op;
        }

        /// <summary>Loads the scene now (what the player does for its first scene).</summary>
        public static Scene LoadSceneNow(string name, LoadSceneMode mode)
        {
            return DoLoad(new PendingLoad { name = name, buildIndex = IndexOf(name), mode = mode, op = new AsyncOperation() });
        }

        /// <summary>Called at the end of each frame: loading takes a frame, reaches 0.9 and waits for allowSceneActivation, as Unity's does.</summary>
        internal static void ProcessLoads()
        {
            foreach (var p in s_pending.ToArray())
            {
                if (p.op.m_progress < 0.9f) { p.op.m_progress = 0.9f; if (!p.op.allowSceneActivation) continue; }
                if (!p.op.allowSceneActivation) continue;
                s_pending.Remove(p);
                DoLoad(p);
                break; // one scene activates per frame
            }
        }

        static Scene DoLoad(PendingLoad p)
        {
            if (p.mode == LoadSceneMode.Single)
            {
                foreach (var d in s_scenes.Values.ToArray())
                    if (d.handle != s_dontDestroy && d.loaded) Unload(d);
            }
            var data = NewScene(p.name, p.buildIndex);
            var scene = new Scene(data.handle);
            if (p.mode == LoadSceneMode.Single || s_active == 0 || Get(s_active) == null || !Get(s_active).loaded) s_active = data.handle;
            Type type = FindSceneType(p.name);
            if (type == null) Debug.LogWarning("[SceneManager] scene '" + p.name + "': no component " + p.name + "Scene or " + p.name + "; the scene is empty");
            var root = Engine.CreateRootWith(p.name, type, scene, false);
            root.m_scene = scene;
            var madeBeside = new List<GameObject>();
            foreach (string entry in SceneObjects != null ? SceneObjects(p.name) : new string[0])
            {
                // "Name" (an object named after its component) or "Name:Component"; "Path/Name:Collider" a body of the scene's
                // physics under that path
                string objectName = entry.Split(':')[0];
                Type held = Engine.FindType(entry.Substring(entry.IndexOf(':') + 1));
                if (held == null || !(typeof(MonoBehaviour).IsAssignableFrom(held) || typeof(Collider).IsAssignableFrom(held)) || held.IsAbstract) continue;
                var child = Engine.CreateRootWith(objectName.Substring(objectName.LastIndexOf('/') + 1), held, scene, false);
                child.transform.SetParentInternal(objectName.Contains('/') ? root.transform.Find(objectName.Substring(0, objectName.LastIndexOf('/'))) : root.transform);
                // filled where the file holds it: its buttons' wiring reaches the components above it
                Engine.FillSerializedFields(child.GetComponentNoPlaceholder(held), 1);
                child.m_isAsset = false;
                // the file holds this object as named: it answers for the components it holds, and makes up no others;
                // one named otherwise than its component is a part of the scene's tree, blank below as the root is
                child.m_placeholder = entry.Contains(':');
                madeBeside.Add(child);
            }
            // the root's fields last: a reference to an object its file holds beside it points at that one
            Engine.s_heldBeside = madeBeside;
            Engine.s_sceneFilled = p.name;
            try { if (type != null) Engine.FillSerializedFields(root.GetComponentNoPlaceholder(type), 1); Engine.LinkFileFields(root, p.name); }
            finally { Engine.s_heldBeside = null; Engine.s_sceneFilled = null; }
            root.m_isAsset = false;
            Debug.Log("[SceneManager] loaded scene " + p.name + (type != null ? " (" + type.Name + ")" : ""));
            Time.LevelLoaded();
            Engine.Trace(root);
            if (root.activeInHierarchy) root.Activate();
            s_loadCount++;
            p.op.Complete();
            sceneLoaded?.Invoke(scene, p.mode);
            return scene;
        }

        /// <summary>The other objects a scene's file holds under its root, by their component's name, or "Name:Component" for
        /// one named otherwise (the start, stubs/Player, names them from the game's scenes); null: the root component alone.</summary>
        public static Func<string, string[]> SceneObjects;

        /// <summary>The root component of a scene whose file names it otherwise than NameScene or Name (the start names
        /// them); null for the others.</summary>
        public static Func<string, string> SceneRoot;

        /// <summary>The game's root component for a scene: NameScene, else Name (a MonoBehaviour of the loaded assemblies).</summary>
        public static Type FindSceneType(string name)
        {
            string named = SceneRoot != null ? SceneRoot(name) : null;
            foreach (var n in (named != null ? new[] { named } : new string[0]).Concat(new[] { name + "Scene", name }))
            {
                var t = Engine.FindType(n);
                if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract) return t;
            }
            return null;
        }

        static void Unload(SceneData d)
        {
            var scene = new Scene(d.handle);
            foreach (var go in scene.GetRootGameObjects()) go.DestroyNow();
            d.loaded = false;
            s_scenes.Remove(d.handle);
            if (s_active == d.handle) { s_active = s_scenes.Values.Where(s => s.loaded && s.handle != s_dontDestroy).Select(s => s.handle).FirstOrDefault(); }
            sceneUnloaded?.Invoke(scene);
        }
        /// <summary>
        /// Unloads at once, destroying the roots before returning, and gives an operation already
        /// done, where Unity unloads over later frames.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene) { if (scene.Data != null) Unload(scene.Data); return AsyncOperation.Done(); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene, UnloadSceneOptions options) { return UnloadSceneAsync(scene); }
        public static bool UnloadScene(Scene scene) { if (scene.Data == null) return false; Unload(scene.Data); return true; }
        public static bool UnloadScene(string sceneName) { return UnloadScene(GetSceneByName(sceneName)); }
        public static bool UnloadScene(int sceneBuildIndex) { return UnloadScene(GetSceneByBuildIndex(sceneBuildIndex)); }
        /// <summary>
        /// Marks the root of go, so a child passed in moves its whole hierarchy, where Unity
        /// accepts only root objects; children need no change because GetRootGameObjects reads only
        /// roots.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene) { if (go != null) go.transform.root.gameObject.m_scene = scene; }
        public static void MergeScenes(Scene sourceScene, Scene destinationScene) { foreach (var g in sourceScene.GetRootGameObjects()) g.m_scene = destinationScene; UnloadScene(sourceScene); }
    }
    public partial struct LoadSceneParameters { public LoadSceneMode loadSceneMode; public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; } }
    public partial class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex) { return buildIndex >= 0 && buildIndex < SceneManager.buildScenes.Count ? "Assets/Scenes/" + SceneManager.buildScenes[buildIndex] + ".unity" : ""; }
        public static int GetBuildIndexByScenePath(string scenePath) { return SceneManager.buildScenes.IndexOf(System.IO.Path.GetFileNameWithoutExtension(scenePath)); }
    }
}
