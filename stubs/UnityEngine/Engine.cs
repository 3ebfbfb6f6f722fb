// Engine stand-in (not Unity): the registry of live objects, message calls by reflection, the frame loop and blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The stand-in's internals: what the Unity player does between the game's scripts.</summary>
    public static partial class Engine
    {
        internal class Invocation { public string method; public float time; public float repeat; }

        static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Action> s_endOfFrame = new List<Action>();

        internal static void Register(GameObject go) { s_gameObjects.Add(go); }
        internal static void Unregister(GameObject go) { s_gameObjects.Remove(go); }
        internal static void RegisterComponent(Component c) { if (c is MonoBehaviour mb) s_behaviours.Add(mb); }
        internal static void UnregisterComponent(Component c) { if (c is MonoBehaviour mb) s_behaviours.Remove(mb); }
        public static IEnumerable<GameObject> AllGameObjects() { return s_gameObjects.Where(g => !g.m_destroyed && !g.isAsset).ToArray(); }

        internal static Component CreateComponent(Type type, GameObject go)
        {
            if (type.IsAbstract || type.IsInterface) throw new ArgumentException("Cannot add component of abstract type " + type.Name);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && !typeof(Transform).IsAssignableFrom(rt) && go.GetComponentNoPlaceholder(rt) == null) CreateComponent(ConcreteFor(rt), go);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            RegisterComponent(c);
            return c;
        }

        internal static void QueueDestroy(Object obj, float at)
        {
            foreach (var kv in s_destroyQueue) if (ReferenceEquals(kv.Key, obj)) return;
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
        }
        internal static void FlushDestroyQueue()
        {
            var due = s_destroyQueue.Where(kv => kv.Value <= Time.time + 1e-5f).ToList();
            foreach (var kv in due) { s_destroyQueue.Remove(kv); if (Object.IsAlive(kv.Key)) kv.Key.DestroyNow(); }
        }

        // ---- types and messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            lock (s_methodCache)
            {
                if (s_methodCache.TryGetValue(key, out var m)) return m;
                m = null;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length == paramCount && !mi.IsGenericMethodDefinition) { m = mi; break; }
                    if (m != null || t.Assembly == typeof(Engine).Assembly) break;
                }
                s_methodCache[key] = m;
                return m;
            }
        }
        /// <summary>Calls a Unity message (Awake, Start, Update...) as the engine does; an exception is logged, not thrown.</summary>
        static readonly HashSet<Object> s_traced = new HashSet<Object>();
        /// <summary>The types whose Awake is running (a prefab a component loads in its own Awake is not that component).</summary>
        internal static readonly List<Type> s_awakening = new List<Type>();
        static readonly HashSet<Object> s_tracedUpdate = new HashSet<Object>();
        /// <summary>Logs the messages (Awake, OnEnable, Start, the first Update, OnDestroy) of the components of a scene's root object.</summary>
        internal static void Trace(GameObject root) { foreach (var c in root.m_components) if (c is MonoBehaviour) s_traced.Add(c); }
        internal static object CallMessage(Object target, string name)
        {
            var m = FindMethod(target.GetType(), name, 0);
            if (m == null) return null;
            if (s_traced.Contains(target) && (name != "Update" || s_tracedUpdate.Add(target)))
                Debug.Log("[Engine] " + target.GetType().Name + "." + name + (name == "Update" ? " (running every frame)" : ""));
            bool awake = name == "Awake";
            if (awake && s_awakening.Count > 64) { Debug.LogError("[Engine] Awake nested too deep (" + target.GetType().Name + "): an object that makes itself in its Awake; stopped"); return null; }
            if (awake) s_awakening.Add(target.GetType());
            try
            {
                object r = m.Invoke(target, null);
                if (r is IEnumerator e && target is MonoBehaviour mb && mb.gameObject != null && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, target); }
            finally { if (awake) s_awakening.RemoveAt(s_awakening.Count - 1); }
            return null;
        }
        internal static bool SendMessageTo(MonoBehaviour mb, string name, object value)
        {
            var m = FindMethod(mb.GetType(), name, 1);
            object[] args = new[] { value };
            if (m == null || (value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value))) { m = FindMethod(mb.GetType(), name, 0); args = null; }
            if (m == null) return false;
            try
            {
                object r = m.Invoke(mb, args);
                if (r is IEnumerator e && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, mb); }
            return true;
        }

        static Dictionary<string, Type> s_typesByName;
        static int s_assemblyCount;
        /// <summary>A type of the loaded assemblies by its name (global namespace first).</summary>
        public static Type FindType(string name)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (s_typesByName == null || (!s_typesByName.ContainsKey(name) && assemblies.Length != s_assemblyCount))
            {
                s_assemblyCount = assemblies.Length;
                var map = new Dictionary<string, Type>();
                foreach (var asm in assemblies)
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types)
                    {
                        if (t.IsNested || t.IsGenericTypeDefinition) continue;
                        if (!map.TryGetValue(t.Name, out var old) || (old.Namespace != null && t.Namespace == null)) map[t.Name] = t;
                        if (t.FullName != null) map[t.FullName] = t;
                    }
                }
                s_typesByName = map;
            }
            return s_typesByName.TryGetValue(name, out var r) ? r : null;
        }

        // ---- finding ----
        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in s_gameObjects.ToArray())
            {
                if (go.m_destroyed || go.isAsset) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_components.ToArray())
                    if (Object.IsAlive(c) && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled)) yield return c;
            }
        }
        internal static GameObject FindGameObject(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string p = path.TrimStart('/');
            string[] parts = p.Split('/');
            foreach (var go in s_gameObjects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform; bool ok = true;
                for (int i = parts.Length - 1; i >= 0; i--)
                {
                    if (t == null || t.name != parts[i]) { ok = false; break; }
                    t = t.parent;
                }
                if (ok && (!path.StartsWith("/") || t == null)) return go;
            }
            // a path under a scene root the stand-in made: the scene file would hold it, so it is found as a blank placeholder
            if (parts.Length > 1)
                foreach (var go in s_gameObjects.ToArray())
                    if (!go.m_destroyed && go.transform.parent == null && go.m_placeholder && go.activeInHierarchy && go.name == parts[0])
                        return go.transform.Find(string.Join("/", parts, 1, parts.Length - 1))?.gameObject;
            return null;
        }

        // ---- blank placeholders ----
        /// <summary>A component asked of a blank placeholder: the placeholder takes it on, as the scene or prefab file would hold it.</summary>
        internal static Component PlaceholderComponent(GameObject go, Type type)
        {
            type = ConcreteFor(type);
            // one only the game's code adds is in no file: a blank object holds none until the game adds it
            if (Array.IndexOf(AddedByCode, type.FullName) >= 0) return null;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
            var c = go.AddComponentNoActivate(type);
            FillSerializedFields(c, 1);
            BlankArt(c);
            if (go.activeInHierarchy) c.OnActivated();
            return c;
        }
        /// <summary>A blank object's image shows the art its file sets: a blank sprite.</summary>
        static void BlankArt(Component c)
        {
            if (c is UI.Image image && image.sprite == null) image.sprite = (Sprite)BlankAsset(typeof(Sprite));
        }
        /// <summary>The engine's usual concrete component for an abstract one a field or a call names.</summary>
        static Type ConcreteFor(Type type)
        {
            if (type == typeof(UI.Graphic) || type == typeof(UI.MaskableGraphic)) return typeof(UI.Image);
            if (type == typeof(UI.LayoutGroup) || type == typeof(UI.HorizontalOrVerticalLayoutGroup)) return typeof(UI.VerticalLayoutGroup);
            if (type == typeof(UI.BaseMeshEffect)) return typeof(UI.Outline);
            return type;
        }
        internal static GameObject PlaceholderChild(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.m_placeholder = true;
            go.transform.SetParentInternal(parent.transform);
            if (go.activeInHierarchy) go.Activate();
            return go;
        }

        /// <summary>What the game's scene and prefab files leave empty, as run time makes or finds it: a component type
        /// ("TheGame", made from a prefab), or one field ("Type.field"; "Scene/Type.field" in one scene's file alone) (the start,
        /// stubs/Player, names them).</summary>
        public static string[] RuntimeOnly = new string[0];
        /// <summary>A field one scene's file points at an object its fill makes later ("Scene/Type.field" to the root component's
        /// "RootType.field": the stockyard's sell box and its selection refer to each other), set once the scene is filled (the start,
        /// stubs/Player, names them).</summary>
        public static Dictionary<string, string> FileLinks = new Dictionary<string, string>();
        internal static void LinkFileFields(GameObject root, string scene)
        {
            foreach (var link in FileLinks.Where(e => e.Key.StartsWith(scene + "/")))
            {
                string[] held = link.Key.Substring(scene.Length + 1).Split('.'), at = link.Value.Split('.');
                Type rootType = FindType(at[0]);
                object value = rootType?.GetField(at[1])?.GetValue(root.GetComponentNoPlaceholder(rootType));
                foreach (Component holder in root.GetComponentsInChildren(FindType(held[0]), true))
                    holder.GetType().GetField(held[1])?.SetValue(holder, value);
            }
        }
        /// <summary>The game's components that only its code adds to an object (no scene or prefab file holds one); the start,
        /// stubs/Player, names them.</summary>
        public static string[] AddedByCode = new string[0];
        /// <summary>The objects of fields ("Type.field") the game's files save inactive (the start, stubs/Player, names them).</summary>
        public static string[] FileInactive = new string[0];
        /// <summary>The game's components a scene holds one of: every reference in the scene points at that one (the start,
        /// stubs/Player, names them).</summary>
        public static string[] OnePerScene = new string[0];
        /// <summary>Numbers and choices the game's scene and prefab files set in a component's field ("Type.field" to its value), put in
        /// where the field holds its default, the slot count of an array the files hold (a list's: its objects' paths under the component's object), and for a field of an object the path under
        /// the component's object where the file puts that object (the start, stubs/Player, names them); "Scene/Type.field" for one
        /// scene's file alone (scenes that share their root component, each file its own values).</summary>
        public static Dictionary<string, string> FileValues = new Dictionary<string, string>();
        /// <summary>While a scene's root is filled: the scene's name (SceneManager).</summary>
        internal static string s_sceneFilled;
        static bool FileValue(object target, Type t, FieldInfo f, out string value) { return FileEntry(FileValues, target, t, f, out value); }
        /// <summary>What a table of the start holds for a field: under the component's own type (a derived one's file, its
        /// inherited field) or a type it derives from, one scene's file first.</summary>
        static bool FileEntry(Dictionary<string, string> table, object target, Type t, FieldInfo f, out string value, string slot = "")
        {
            for (Type type = target.GetType(); type != null && type.Assembly != typeof(Engine).Assembly; type = type.BaseType)
                if ((s_sceneFilled != null && table.TryGetValue(s_sceneFilled + "/" + type.FullName + "." + f.Name + slot, out value)) || table.TryGetValue(type.FullName + "." + f.Name + slot, out value)) return true;
            value = null;
            return false;
        }
        /// <summary>The calls the game's scene and prefab files wire to the object a component's field points at ("Type.field";
        /// for an array, each slot's object): "Method(ARGUMENT)" for its Button's click, "ValueChanged:Method(ARGUMENT)" for its
        /// Toggle's change (its ScrollRect's, where it holds one), "PointerDown:Method(ARGUMENT)" for an entry of its EventTrigger, several joined by ';' ("Type.field[N]" for the N-th slot, from 0, alone). The method is the
        /// one of the component holding the field ("Type.Method": of the component of that type at or above it), the argument
        /// the one the file passes ("#": the slot's index; "*": the event's own value, as a dynamic call takes it; none: no
        /// argument); none where the holder has no such method. "EndEdit:Method()" for its InputField's end of editing. "Type/PATH"
        /// for an object no field points at: the one at PATH under the component's object ("Type/": that object itself). "": the
        /// file wires none there. The start, stubs/Player, names them.</summary>
        public static Dictionary<string, string> FileCalls = new Dictionary<string, string>();
        /// <summary>The calls a field's object takes where FileCalls names none (the component's type, the field, the slot or -1;
        /// null for none): the start's rule from names. Such a call gives way to the listeners the game's code adds to the event.</summary>
        public static Func<Type, FieldInfo, int, string> FileCallRule;
        internal static void WireFileCalls(Component owner, Type t, FieldInfo f, GameObject go, int slot)
        {
            // a field of a serializable class the component holds: "Type.holder.field"
            bool named = false;
            // (the N-th of an array of them: "Type.holder[N].field", else the array's "Type.holder.field")
            if (!(s_holder != null && (FileCalls.TryGetValue(owner.GetType().FullName + "." + s_holder + "." + f.Name, out string calls)
                || FileCalls.TryGetValue(owner.GetType().FullName + "." + System.Text.RegularExpressions.Regex.Replace(s_holder, @"\[\d+\]$", "") + "." + f.Name, out calls)))
                && !FileEntry(FileCalls, owner, t, f, out calls, "[" + slot + "]") && !FileEntry(FileCalls, owner, t, f, out calls))
            {
                if ((calls = FileCallRule?.Invoke(owner.GetType(), f, slot)) == null) return;
                named = true;
            }
            WireCalls(owner, calls, go, slot, named);
        }
        /// <summary>The calls the files wire to objects under a component's own object that no field points at ("Type/PATH").</summary>
        static void WireOwnCalls(Component owner)
        {
            for (Type type = owner.GetType(); type != null && type.Assembly != typeof(Engine).Assembly; type = type.BaseType)
                foreach (var entry in FileCalls.ToArray())
                    if (entry.Key.StartsWith(type.FullName + "/") && (entry.Key.Length == type.FullName.Length + 1 ? owner.transform : owner.transform.Find(entry.Key.Substring(type.FullName.Length + 1))) is Transform at)
                        WireCalls(owner, entry.Value, at.gameObject, -1);
        }
        static void WireCalls(Component owner, string calls, GameObject go, int slot, bool named = false)
        {
            foreach (string call in calls.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = call.IndexOf(':'), open = call.IndexOf('(');
                string method = call.Substring(colon + 1, open - colon - 1), argument = call.Substring(open + 1, call.Length - open - 2);
                Events.UnityEventBase wired;
                if (colon < 0) wired = ((UI.Button)(go.GetComponentNoPlaceholder(typeof(UI.Button)) ?? go.AddComponentNoActivate(typeof(UI.Button)))).onClick;
                else if (call.StartsWith("ValueChanged:") && go.GetComponentNoPlaceholder(typeof(UI.ScrollRect)) is UI.ScrollRect scrollRect) wired = scrollRect.onValueChanged;
                else if (call.StartsWith("ValueChanged:")) wired = ((UI.Toggle)(go.GetComponentNoPlaceholder(typeof(UI.Toggle)) ?? go.AddComponentNoActivate(typeof(UI.Toggle)))).onValueChanged;
                else if (call.StartsWith("EndEdit:")) wired = ((UI.InputField)(go.GetComponentNoPlaceholder(typeof(UI.InputField)) ?? go.AddComponentNoActivate(typeof(UI.InputField)))).onEndEdit;
                else
                {
                    var trigger = (EventSystems.EventTrigger)(go.GetComponentNoPlaceholder(typeof(EventSystems.EventTrigger)) ?? go.AddComponentNoActivate(typeof(EventSystems.EventTrigger)));
                    var entry = new EventSystems.EventTrigger.Entry { eventID = (EventSystems.EventTriggerType)Enum.Parse(typeof(EventSystems.EventTriggerType), call.Substring(0, colon)) };
                    trigger.triggers.Add(entry);
                    wired = entry.callback;
                }
                // "Type.Method": the method of the component of that type at or above the object (or the holder's object), else
                // elsewhere in its scene (a button wired to a sibling's component)
                Type calleeType = method.Contains('.') ? FindType(method.Substring(0, method.LastIndexOf('.'))) : null;
                Component callee = calleeType == null ? owner : InParents(go.transform, calleeType, null) ?? InParents(owner.transform, calleeType, null) ?? InTree(owner.transform.root, calleeType);
                if (callee == null) continue;
                method = method.Substring(method.LastIndexOf('.') + 1);
                var m = FindMethod(callee.GetType(), method, argument.Length == 0 ? 0 : 1);
                if (m == null || wired.m_persistent.Exists(wiredCall => wiredCall.target == callee && wiredCall.method == method)) continue;
                object[] arguments = argument.Length == 0 ? new object[0] : argument == "*" ? null
                    : new[] { Convert.ChangeType(argument == "#" ? slot.ToString() : argument, m.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
                wired.m_persistent.Add(new Events.UnityEventBase.PersistentCall { target = callee, method = method, arguments = arguments, named = named });
            }
        }
        /// <summary>The game's components the objects of a field ("Type.field", a GameObject, a component or an array of them) hold
        /// in the game's files, in order ("PlayerPanel,DragAndDrop"), the field's component among them where the file's is of a
        /// derived type ("Type.field[N]" for the N-th slot of an array, from 0, alone); the start, stubs/Player, names them.</summary>
        public static Dictionary<string, string> FileComponents = new Dictionary<string, string>();
        /// <summary>An array of components or objects the code sized whose file points a slot at the object of another ("Type.field" to
        /// "slot=other", several joined by commas; of objects, other is a field), or each slot at the object of that slot of another array of the component
        /// ("otherField"); the start, stubs/Player, names them.</summary>
        public static Dictionary<string, string> FileSharedSlots = new Dictionary<string, string>();
        /// <summary>The toggles of an array ("Type.field") the files put in one toggle group, a group's slots (from 0) joined by
        /// commas, groups by ';'; or of a component's fields ("Type"), a group's paths joined by commas, groups by ';'; the start, stubs/Player, names them.</summary>
        public static Dictionary<string, string> FileToggleGroups = new Dictionary<string, string>();
        /// <summary>While a serializable class a component holds is filled: the component's field holding it.</summary>
        static string s_holder;
        /// <summary>While a scene's root is filled: the other objects its file holds (SceneManager.SceneObjects).</summary>
        internal static List<GameObject> s_heldBeside;
        /// <summary>How deep blank objects are made for the fields of blank objects (a cycle of types ends at the first repeat).</summary>
        const int FillDepth = 6;

        /// <summary>Fills what the scene or prefab file would have set: each null serialized Component/GameObject field gets a blank
        /// child named after the field; null strings, arrays and lists become empty, as Unity's deserialization leaves them.</summary>
        internal static void FillSerializedFields(Component c, int depth)
        {
            if (c == null) return;
            FillFields(c, c, depth);
            // toggles of fields the file puts in groups ("Type" to the fields' paths: "holder.field,field;field,field", a group each)
            if (FileToggleGroups.TryGetValue(c.GetType().FullName, out string grouped))
                foreach (UI.Toggle[] toggles in grouped.Split(';').Select(group => group.Split(',').Select(path => (path.Split('.').Aggregate((object)c, (held, name) => held?.GetType().GetField(name)?.GetValue(held)) as Component)?.gameObject.GetComponentNoPlaceholder(typeof(UI.Toggle)) as UI.Toggle).ToArray()))
                    if (toggles.All(toggle => toggle))
                    {
                        var toggleGroup = (UI.ToggleGroup)(toggles[0].gameObject.GetComponentNoPlaceholder(typeof(UI.ToggleGroup)) ?? toggles[0].gameObject.AddComponent(typeof(UI.ToggleGroup)));
                        foreach (var toggle in toggles) toggle.group = toggleGroup;
                    }
            WireOwnCalls(c);
        }
        /// <summary>The serialized fields of target, a component or a serializable class a component holds; blank children go under owner.</summary>
        static void FillFields(object target, Component c, int depth)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                // the arrays and fields whose objects another array's slots share (FileSharedSlots' "otherField", "slot=field") are filled first
                var sharedBy = FileSharedSlots.Where(e => e.Key.StartsWith(t.FullName + ".")).SelectMany(e => e.Value.Split(',').Select(pair => pair.Substring(pair.IndexOf('=') + 1))).ToList();
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).OrderBy(f => sharedBy.Contains(f.Name) ? 0 : 1))
                {
                    if (!IsSerialized(f)) continue;
                    Type ft = ConcreteFor(f.FieldType);
                    object v = f.GetValue(target);
                    // an array the file holds with its slots: so many slots (the file's, where the code sized it otherwise), each
                    // filled below as the file's would be; or the words it holds, or the objects at these paths under the scene's root
                    if (ft.IsArray && ft.GetArrayRank() == 1 && FileValue(target, t, f, out string slots) && !(v is Array sized && sized.Length.ToString() == slots))
                        f.SetValue(target, v = FileArray(ft.GetElementType(), slots, c.transform.root, target, t, f, depth));
                    if ((ft.IsPrimitive || ft.IsEnum) && FileValue(target, t, f, out string set) && v.Equals(Activator.CreateInstance(ft)))
                        f.SetValue(target, ft.IsEnum ? Enum.Parse(ft, set) : Convert.ChangeType(set, ft, System.Globalization.CultureInfo.InvariantCulture));
                    if (ft == typeof(string) && string.IsNullOrEmpty((string)v) && FileValue(target, t, f, out string text))
                        f.SetValue(target, v = text);
                    // an array the code sized itself: the scene file would hold its objects, so each empty slot gets a blank child
                    // (of prefabs, for a field named for them: assets outside every scene)
                    // (or each on the object of the same slot of another array, FileSharedSlots' "field": a trophy's slot, its button's;
                    // or a slot on the object of another field, "slot=field": a league panel's parts, its legend button)
                    if (v is GameObject[] gos && depth <= FillDepth)
                        for (int i = 0; i < gos.Length; i++)
                            if (!gos[i] && FileSharedSlots.TryGetValue(t.FullName + "." + f.Name, out string slotsOn) && (slotsOn.Split(',').FirstOrDefault(slotPair => slotPair.StartsWith(i + "=")) is string onField
                                ? t.GetField(onField.Substring(onField.IndexOf('=') + 1))?.GetValue(target) as Component : t.GetField(slotsOn)?.GetValue(target) is Component[] on && i < on.Length ? on[i] : null) is Component shared && shared) gos[i] = shared.gameObject;
                            else if (!gos[i]) { var g = gos[i] = new GameObject(f.Name) { m_placeholder = true, m_isAsset = true }; if (f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) < 0) { g.transform.SetParentInternal(c.transform); g.m_isAsset = false; } HoldFileComponents(g, target, t, f, depth, i); WireFileCalls(c, t, f, g, i); if (g.activeInHierarchy) g.Activate(); }
                    // the same for an array of components: each empty slot a blank child holding the component
                    if (v is Component[] comps && depth <= FillDepth && !ConcreteFor(ft.GetElementType()).IsAbstract)
                    {
                        // a slot the file points at the object of another slot ("3=1", several as "3=1,5=1") or of another field of the
                        // component ("0=field"), or each slot at the object of the same slot of another array of the component ("field":
                        // a tab's toggle and its label, one object)
                        string[][] shared = FileSharedSlots.TryGetValue(t.FullName + "." + f.Name, out string pairs) && pairs.Contains('=') ? pairs.Split(',').Select(pair => pair.Split('=')).ToArray() : new string[0][];
                        Component[] beside = pairs != null && !pairs.Contains('=') ? t.GetField(pairs, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(target) as Component[] : null;
                        for (int i = 0; i < comps.Length; i++)
                        {
                            string[] same = shared.FirstOrDefault(pair => int.Parse(pair[0]) == i);
                            if (same != null && int.TryParse(same[1], out int other) && comps[other]) { comps[i] = comps[other]; continue; }
                            Component on = same != null && !int.TryParse(same[1], out _) ? t.GetField(same[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(target) as Component : beside != null && i < beside.Length ? beside[i] : null;
                            if (!comps[i] && on) { comps[i] = on.gameObject.GetComponentNoPlaceholder(ft.GetElementType()) ?? PlaceholderComponent(on.gameObject, ft.GetElementType()); WireFileCalls(c, t, f, on.gameObject, i); }
                            if (!comps[i]) { var g = new GameObject(f.Name) { m_placeholder = true, m_isAsset = true }; g.transform.SetParentInternal(c.transform); g.m_isAsset = false; if (FileComponents.ContainsKey(t.FullName + "." + f.Name + "[" + i + "]")) HoldFileComponents(g, target, t, f, depth, i); var added = g.GetComponentNoPlaceholder(ft.GetElementType()) ?? g.AddComponentNoActivate(ConcreteFor(ft.GetElementType())); BlankArt(added); if (added.GetType().Assembly != typeof(Engine).Assembly) FillSerializedFields(added, depth + 1); comps[i] = added; WireFileCalls(c, t, f, g, i); if (g.activeInHierarchy) g.Activate(); }
                        }
                    }
                    // toggles the file puts in groups ("0,1;2,3": each group's slots): as one turns on, the others of its group turn off
                    // (an array of labels on their toggles' objects: those toggles)
                    if (v is Component[] members && FileToggleGroups.TryGetValue(t.FullName + "." + f.Name, out string groups)
                        && members.Select(x => x ? x as UI.Toggle ?? (UI.Toggle)x.gameObject.GetComponentNoPlaceholder(typeof(UI.Toggle)) : null).ToArray() is UI.Toggle[] toggles && toggles.All(toggle => toggle))
                        foreach (int[] group in groups.Split(';').Select(slotsOf => slotsOf.Split(',').Select(int.Parse).ToArray()))
                        {
                            var toggleGroup = (UI.ToggleGroup)(toggles[group[0]].gameObject.GetComponentNoPlaceholder(typeof(UI.ToggleGroup)) ?? toggles[group[0]].gameObject.AddComponent(typeof(UI.ToggleGroup)));
                            foreach (int slot in group) toggles[slot].group = toggleGroup;
                        }
                    // an array of art: each empty slot blank art
                    if (v is Object[] arts && BlankAsset(ft.GetElementType()) != null)
                        for (int i = 0; i < arts.Length; i++) if (!arts[i]) arts[i] = BlankAsset(ft.GetElementType());
                    // an array of a serializable class: Unity's deserialization leaves no empty slot
                    if (v is Array arr && arr.Rank == 1 && IsSerializableClass(ft.GetElementType()) && ft.GetElementType().GetConstructor(Type.EmptyTypes) != null && depth <= FillDepth)
                        for (int i = 0; i < arr.Length; i++)
                            if (arr.GetValue(i) == null) { var made = Activator.CreateInstance(ft.GetElementType()); FillHeld(made, c, depth + 1, f.Name + "[" + i + "]"); arr.SetValue(made, i); }
                    // a serializable class the code made itself: the scene file fills its fields too
                    if (v != null && !(v is Object) && IsSerializableClass(ft) && depth <= FillDepth) FillHeld(v, c, depth + 1, f.Name);
                    // a serializable struct of the game's: the same, its filled copy set back (each slot's, for an array of them
                    // that hold the file's objects, as a window's buttons)
                    if (IsGameStruct(ft) && depth <= FillDepth)
                    { FillHeld(v, c, depth + 1, f.Name); f.SetValue(target, v); }
                    if (v is Array structs && structs.Rank == 1 && IsGameStruct(ft.GetElementType()) && depth <= FillDepth
                        && ft.GetElementType().GetFields().Any(x => typeof(Object).IsAssignableFrom(x.FieldType)))
                        for (int i = 0; i < structs.Length; i++) { object slot = structs.GetValue(i); FillHeld(slot, c, depth + 1, f.Name + "[" + i + "]"); structs.SetValue(slot, i); }
                    if (v != null && !(v is Object uo && !uo)) continue;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    // a list: empty, or the objects the file holds at these paths under the component's object
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(target, FileValue(target, t, f, out string listed) ? Activator.CreateInstance(ft, FileArray(ft.GetGenericArguments()[0], listed, c.transform, target, t, f, depth)) : Activator.CreateInstance(ft));
                    else if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
                    {
                        if (depth > FillDepth || Array.IndexOf(RuntimeOnly, ft.FullName) >= 0 || Array.IndexOf(RuntimeOnly, t.FullName + "." + f.Name) >= 0 || Array.IndexOf(RuntimeOnly, s_sceneFilled + "/" + t.FullName + "." + f.Name) >= 0) continue;
                        // a field the file puts on the object of another field of its holder (FileSharedSlots' "otherField": a label toggle on its toggle; "otherField.field": on that field of the other's object)
                        if (FileEntry(FileSharedSlots, target, t, f, out string besideField) && !besideField.Contains('=')
                            && besideField.Split('.').Skip(1).Aggregate(t.GetField(besideField.Split('.')[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(target), (held, name) => held?.GetType().GetField(name)?.GetValue(held)) is Component on && on)
                        {
                            f.SetValue(target, ft == typeof(GameObject) ? on.gameObject : on.gameObject.GetComponentNoPlaceholder(ft) ?? PlaceholderComponent(on.gameObject, ft));
                            WireFileCalls(c, t, f, on.gameObject, -1);
                            continue;
                        }
                        // the object the file puts at a path under the component's object (another object of its scene, or one under a holder;
                        // a blank one made there, under the holder its path names, when none is there yet)
                        if (FileValue(target, t, f, out string path) && (c.transform.Find(path) ?? (path.Contains('/') && c.transform.Find(path.Substring(0, path.LastIndexOf('/'))) is Transform holder
                            ? PlaceholderChild(holder.gameObject, path.Substring(path.LastIndexOf('/') + 1)).transform : null)) is Transform at)
                        {
                            // with the components the file holds there (a derived one the field's type names among them)
                            HoldFileComponents(at.gameObject, target, t, f, depth);
                            WireFileCalls(c, t, f, at.gameObject, -1);
                            if (at.gameObject.activeInHierarchy) at.gameObject.Activate();
                            f.SetValue(target, ft == typeof(GameObject) ? at.gameObject : typeof(Transform).IsAssignableFrom(ft) ? at : (object)at.gameObject.GetComponent(ft));
                            continue;
                        }
                        // a reference to the game's component that its own object (beside it) or an object above holds (a window's scene, say) points at that one
                        Component above = ft.Assembly != typeof(Engine).Assembly && typeof(Component).IsAssignableFrom(ft) ? InParents(c.transform, ft, target == (object)c ? c : null) : null;
                        // or at a loaded scene's root component of that type (a prefab's object refers to the scene that made it)
                        if (above == null && ft.Assembly != typeof(Engine).Assembly && typeof(Component).IsAssignableFrom(ft)) above = SceneRootOf(ft);
                        // or, from a scene's root, at the object of that type its scene file holds beside it
                        if (above == null && c.transform.parent == null && s_heldBeside != null && ft.Assembly != typeof(Engine).Assembly)
                            foreach (GameObject held in s_heldBeside) if (held.GetComponentNoPlaceholder(ft) is Component h) { above = h; break; }
                        // or at the one its scene holds
                        if (above == null && Array.IndexOf(OnePerScene, ft.FullName) >= 0) above = InTree(c.transform.root, ft);
                        if (above != null) { f.SetValue(target, above); continue; }
                        var go = new GameObject(f.Name) { m_placeholder = true, m_activeSelf = Array.IndexOf(FileInactive, t.FullName + "." + f.Name) < 0 };
                        go.m_isAsset = true;
                        // a game component's field named for a prefab ("...Prefab", "...Preafab") refers to an asset outside every scene
                        bool prefab = ft != typeof(GameObject) && ft.Assembly != typeof(Engine).Assembly && (f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || f.Name.IndexOf("preafab", StringComparison.OrdinalIgnoreCase) >= 0);
                        if (!prefab) go.transform.SetParentInternal(c.transform);
                        go.m_isAsset = prefab;
                        if (ft == typeof(GameObject)) { f.SetValue(target, go); HoldFileComponents(go, target, t, f, depth); }
                        else if (typeof(Transform).IsAssignableFrom(ft)) { f.SetValue(target, go.transform); HoldFileComponents(go, target, t, f, depth); }
                        else
                        {
                            HoldFileComponents(go, target, t, f, depth);
                            var added = go.GetComponentNoPlaceholder(ft);
                            if (added == null)
                            {
                                added = go.AddComponentNoActivate(ft);
                                BlankArt(added);
                                if (ft.Assembly != typeof(Engine).Assembly) FillSerializedFields(added, depth + 1);
                            }
                            f.SetValue(target, added);
                        }
                        WireFileCalls(c, t, f, go, -1);
                        if (go.activeInHierarchy) go.Activate();
                    }
                    else if (BlankAsset(ft) is Object blank) f.SetValue(target, blank);
                    else if (IsSerializableClass(ft) && ft.GetConstructor(Type.EmptyTypes) != null && depth <= FillDepth)
                    {
                        try { var created = Activator.CreateInstance(ft); f.SetValue(target, created); FillHeld(created, c, depth + 1, f.Name); } catch { }
                    }
                    else if (typeof(Events.UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(target, Activator.CreateInstance(ft));
                }
            }
        }
        static bool IsGameStruct(Type t)
        {
            return t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.IsSerializable && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Engine).Assembly;
        }
        /// <summary>The serializable class or struct a component's field (holder) holds, filled as the component's file fills it.</summary>
        static void FillHeld(object value, Component c, int depth, string holder)
        {
            string outer = s_holder;
            s_holder = holder;
            try { FillFields(value, c, depth); }
            finally { s_holder = outer; }
        }
        /// <summary>An array a file holds: a slot count; or, comma-separated, the words of an array of strings or the paths under the
        /// scene's root of the objects an array of objects holds (with the components the file holds there).</summary>
        static Array FileArray(Type element, string value, Transform root, object target, Type t, FieldInfo f, int depth)
        {
            if (int.TryParse(value, out int count)) return Array.CreateInstance(element, count);
            string[] items = value.Split(',');
            var array = Array.CreateInstance(element, items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                if (element == typeof(string)) { array.SetValue(items[i], i); continue; }
                var at = root.Find(items[i]);
                if (at == null) continue;
                HoldFileComponents(at.gameObject, target, t, f, depth, i);
                array.SetValue(element == typeof(GameObject) ? at.gameObject : (object)at.gameObject.GetComponent(element), i);
            }
            return array;
        }
        static void HoldFileComponents(GameObject go, object target, Type t, FieldInfo f, int depth, int slot = -1)
        {
            if (!FileComponents.TryGetValue(t.FullName + "." + f.Name + "[" + slot + "]", out string names) && !FileEntry(FileComponents, target, t, f, out names)) return;
            foreach (string name in names.Split(','))
                if (FindType(name) is Type type && go.GetComponentNoPlaceholder(type) == null)
                    FillSerializedFields(go.AddComponentNoActivate(type), depth + 1);
        }
        static bool IsSerializableClass(Type ft)
        {
            return ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && ft.Assembly != typeof(object).Assembly && !(ft.Namespace ?? "").StartsWith("System") && !typeof(Object).IsAssignableFrom(ft);
        }
        static Component SceneRootOf(Type type)
        {
            foreach (var go in s_gameObjects)
                if (!go.m_destroyed && !go.m_isAsset && go.transform.parent == null && go.m_scene.IsValid())
                    foreach (var found in go.m_components) if (Object.IsAlive(found) && type.IsInstanceOfType(found)) return found;
            return null;
        }
        static Component InTree(Transform t, Type type)
        {
            var found = t.gameObject.GetComponentNoPlaceholder(type);
            for (int i = 0; found == null && i < t.m_children.Count; i++) found = InTree(t.m_children[i], type);
            return found;
        }
        static Component InParents(Transform t, Type type, Component except)
        {
            for (; t != null; t = t.parent)
            {
                foreach (var found in t.gameObject.m_components) if (Object.IsAlive(found) && found != except && type.IsInstanceOfType(found)) return found;
            }
            return null;
        }
        /// <summary>Missing art: a blank texture, sprite, material, clip or font for a serialized field the scene file would have set.</summary>
        internal static Object BlankAsset(Type ft)
        {
            if (ft == typeof(Texture) || ft == typeof(Texture2D)) return new Texture2D(2, 2);
            if (ft == typeof(RenderTexture)) return new RenderTexture(2, 2, 0);
            if (ft == typeof(Sprite)) return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            if (ft == typeof(Material)) return new Material((Shader)null);
            if (ft == typeof(AudioClip)) return new AudioClip();
            if (ft == typeof(Font)) return new Font();
            if (ft == typeof(RuntimeAnimatorController)) return new RuntimeAnimatorController();
            return null;
        }
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (f.Name.Contains("<")) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        /// <summary>Makes a GameObject holding the component of the given type with its serialized fields filled, inactive until activated.</summary>
        internal static GameObject CreateRootWith(string name, Type type, Scene scene, bool fill = true)
        {
            var go = new GameObject(name);
            go.m_scene = scene;
            go.m_isAsset = true;
            go.m_placeholder = true;
            if (type != null)
            {
                var c = go.AddComponentNoActivate(type);
                if (fill) FillSerializedFields(c, 1);
            }
            return go;
        }

        internal static void BroadcastAll(string message)
        {
            foreach (var mb in s_behaviours.ToArray()) if (Object.IsAlive(mb) && mb.gameObject.activeInHierarchy) CallMessage(mb, message);
        }

        // ---- the frame ----
        /// <summary>Plug-ins' stand-ins whose answers come on their own threads (the Phoenix socket's): each is called at a frame's
        /// start to wait for the answers to what was sent before it and hand them to the game, as the web requests' answers are.</summary>
        public static readonly List<Action> FrameStart = new List<Action>();
        internal static bool s_inFrame;
        static float s_fixedTime;
        /// <summary>One frame of the player loop: Start, Update, coroutines, Invoke, LateUpdate, end of frame, destruction, scene loads.</summary>
        public static void RunFrame(float deltaTime)
        {
            System.Threading.Thread.Sleep(1); // a frame takes real time, as the player's does: worker threads the game polls get to run
            Networking.UnityWebRequest.WaitPending();
            Networking.UnityWebRequest.PollAll();
            foreach (var handOn in FrameStart.ToArray()) handOn();
            Time.Advance(deltaTime);
            Input.BeginFrame();
            s_inFrame = true;
            try
            {
                foreach (var mb in s_behaviours.ToArray())
                {
                    if (!Object.IsAlive(mb) || mb.m_started || !mb.m_awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.m_started = true;
                    CallMessage(mb, "Start");
                }
                for (s_fixedTime += deltaTime * Time.timeScale; s_fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0; s_fixedTime -= Time.fixedDeltaTime)
                    foreach (var mb in s_behaviours.ToArray())
                        if (Object.IsAlive(mb) && mb.m_started && mb.enabled && mb.gameObject.activeInHierarchy) CallMessage(mb, "FixedUpdate");
                foreach (var mb in s_behaviours.ToArray())
                    if (Object.IsAlive(mb) && mb.m_started && mb.enabled && mb.gameObject.activeInHierarchy) CallMessage(mb, "Update");
                Animator.StepClips();
                foreach (var mb in s_behaviours.ToArray())
                {
                    if (!Object.IsAlive(mb) || mb.m_invokes.Count == 0 || !mb.gameObject.activeInHierarchy) continue;
                    foreach (var inv in mb.m_invokes.ToArray())
                    {
                        if (inv.time > Time.time + 1e-5f || !mb.m_invokes.Contains(inv)) continue;
                        if (inv.repeat > 0) inv.time += inv.repeat; else mb.m_invokes.Remove(inv);
                        var m = FindMethod(mb.GetType(), inv.method, 0);
                        if (m == null) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.method + " couldn't be called.");
                        else try { m.Invoke(mb, null); } catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, mb); }
                    }
                }
                foreach (var mb in s_behaviours.ToArray())
                {
                    if (!Object.IsAlive(mb) || mb.m_coroutines.Count == 0) continue;
                    foreach (var co in mb.m_coroutines.ToArray()) co.Resume(false);
                }
                foreach (var mb in s_behaviours.ToArray())
                    if (Object.IsAlive(mb) && mb.m_started && mb.enabled && mb.gameObject.activeInHierarchy) CallMessage(mb, "LateUpdate");
                foreach (var mb in s_behaviours.ToArray())
                {
                    if (!Object.IsAlive(mb) || mb.m_coroutines.Count == 0) continue;
                    foreach (var co in mb.m_coroutines.ToArray()) co.Resume(true);
                }
                var eof = s_endOfFrame.ToArray(); s_endOfFrame.Clear();
                foreach (var a in eof) a();
                FlushDestroyQueue();
                SceneManager.ProcessLoads();
                FlushDestroyQueue();
            }
            finally { s_inFrame = false; }
        }

        /// <summary>Destroys every object and forgets every scene: a fresh player (tests start from here).</summary>
        public static void Reset()
        {
            // an OnDestroy may make new objects (a singleton's Instance): they go too, so no object of this run outlives it
            for (int pass = 0; pass < 8 && s_gameObjects.Any(go => !go.m_destroyed && go.transform.parent == null); pass++)
                foreach (var go in s_gameObjects.ToArray()) if (!go.m_destroyed && go.transform.parent == null) { try { go.DestroyNow(); } catch (Exception e) { Debug.LogException(e); } }
            s_gameObjects.Clear(); s_behaviours.Clear(); s_traced.Clear(); s_tracedUpdate.Clear(); s_destroyQueue.Clear(); s_endOfFrame.Clear();
            SceneManager.ResetAll();
            Time.ResetAll();
            Application.quitRequested = false;
        }
    }
}
