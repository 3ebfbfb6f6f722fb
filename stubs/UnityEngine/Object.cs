// Engine stand-in (not Unity): the object model - Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public partial class Object
    {
        static int s_nextId;
        internal readonly int m_id = System.Threading.Interlocked.Increment(ref s_nextId);
        internal bool m_destroyed;
        string m_name;

        public virtual string name { get { return m_name ?? ""; } set { m_name = value; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return m_id; }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object other)
        {
            if (other == null) return !IsAlive(this);
            Object o = other as Object;
            return o != null && ReferenceEquals(this, o);
        }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsAlive(Object o) { return (object)o != null && !o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !IsAlive(a), bn = !IsAlive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return IsAlive(o); }

        // ---- destruction ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            Engine.QueueDestroy(obj, Time.time + t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored here, and any live object is destroyed at once. Unity
        /// refuses to destroy an asset unless that argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (IsAlive(obj)) obj.DestroyNow(); }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        internal virtual void DestroyNow() { m_destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // For a child object, this stub moves its whole root hierarchy into the kept scene.
            // Unity applies DontDestroyOnLoad only to root objects and logs a warning for others.
            go.transform.root.gameObject.m_scene = SceneManager.DontDestroyOnLoadScene;
        }

        // ---- instantiation ----
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object { return (T)Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }
        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // MemberwiseClone also copies the readonly m_id, so a cloned object that is not a
                // GameObject shares its original's GetInstanceID and GetHashCode. In Unity every
                // copy gets an instance ID of its own.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = srcGo.CloneTree(map);
            clone.name = srcGo.name + "(Clone)";
            clone.m_scene = SceneManager.GetActiveScene();
            foreach (var kv in map) if (kv.Value is Component c) c.RemapReferences(map);
            // the copy is held inactive while it is placed, then wakes once (Awake, OnEnable)
            bool active = clone.m_activeSelf;
            clone.m_activeSelf = false;
            foreach (var kv in map) if (kv.Value is GameObject g) g.m_isAsset = false;
            // a copy of a blank object: the fields its prefab would set and the blank left empty (made too deep) are filled now
            foreach (var kv in map.ToArray()) if (kv.Value is Component fc && !(fc is Transform) && fc.gameObject.m_placeholder) Engine.FillSerializedFields(fc, 1);
            if (parent != null) clone.transform.SetParent(parent, worldSpace);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            clone.m_activeSelf = active;
            if (clone.activeInHierarchy) clone.Activate();
            if (original is Component oc) return map.TryGetValue(oc, out var mc) ? mc : null;
            return clone;
        }

        // ---- finding ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object { return Engine.FindAll(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public static Object FindObjectOfType(Type type) { return Engine.FindAll(type, false).FirstOrDefault(); }
        public static Object FindObjectOfType(Type type, bool includeInactive) { return Engine.FindAll(type, includeInactive).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type) { return Typed(Engine.FindAll(type, false).ToArray(), type); }
        /// <summary>As the engine does, the array is of the asked type, so a cast to it (as Player[]) holds.</summary>
        internal static Object[] Typed(Object[] found, Type type)
        {
            if (!typeof(Object).IsAssignableFrom(type)) return found;
            var typed = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return typed;
        }
    }

    public partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isAsset;  // read on the root: a prefab or an object being built, outside every scene
        internal bool isAsset { get { return m_transform.root.gameObject.m_isAsset; } }
        internal bool m_placeholder;
        internal Scene m_scene;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_scene = SceneManager.GetActiveScene();
            // Every GameObject gets a RectTransform here, whereas Unity gives a new GameObject a
            // plain Transform.
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.Register(this);
            if (components != null) foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal static GameObject CreateUnregistered(string name)
        {
            var go = new GameObject(name);
            return go;
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed) return false;
                Transform t = m_transform;
                for (; ; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf) return false;
                    if (t.m_parent == null) break;
                }
                return !t.m_gameObject.m_isAsset;
            }
        }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any int is kept as the layer, while Unity reports an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        string m_tag = "Untagged";
        /// <summary>
        /// Any string is accepted as a tag and null becomes "Untagged". Unity throws for a tag that
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        public bool CompareTag(string tag) { return m_tag == tag; }
        public Scene scene { get { return m_transform.root.gameObject.m_scene; } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            if (!value)
            {
                if (was) Deactivate();
                m_activeSelf = false;
            }
            else
            {
                m_activeSelf = true;
                if (activeInHierarchy) Activate();
            }
        }
        /// <summary>
        /// Only this object's own activeSelf changes in this stub. Unity's SetActiveRecursively
        /// also sets it on every child.
        /// </summary>
        public void SetActiveRecursively(bool state) { SetActive(state); }

        // Awake / OnEnable for everything in this subtree that is active (Unity's order: parent first).
        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (var c in m_components.ToArray())
            {
                if (!IsAlive(c) || !activeInHierarchy) continue;
                c.OnActivated();
            }
            foreach (var child in m_transform.m_children.ToArray())
                if (IsAlive(child) && child.gameObject.m_activeSelf) child.gameObject.Activate();
        }
        internal void Deactivate()
        {
            foreach (var child in m_transform.m_children.ToArray())
                if (IsAlive(child) && child.gameObject.m_activeSelf) child.gameObject.Deactivate();
            foreach (var c in m_components.ToArray())
                if (IsAlive(c)) c.OnDeactivated();
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_transform;
            int before = m_components.Count;
            var c = Engine.CreateComponent(type, this);
            if (activeInHierarchy) foreach (var added in m_components.Skip(before).ToArray()) if (IsAlive(added) && activeInHierarchy) added.OnActivated();
            return c;
        }
        internal Component AddComponentNoActivate(Type type) { return typeof(Transform).IsAssignableFrom(type) ? m_transform : Engine.CreateComponent(type, this); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (IsAlive(c) && type.IsInstanceOfType(c)) return c;
            // When nothing matches on a placeholder object, the lookup goes to
            // Engine.PlaceholderComponent instead of giving null, as Unity does when no component
            // matches.
            if (m_placeholder) return Engine.PlaceholderComponent(this, type);
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_components) if (IsAlive(c) && c.GetType().Name == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = (T)(object)GetComponentNoPlaceholder(typeof(T)); return component != null; }
        internal Component GetComponentNoPlaceholder(Type type)
        {
            foreach (var c in m_components) if (IsAlive(c) && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public Component[] GetComponents(Type type) { return m_components.Where(c => IsAlive(c) && type.IsInstanceOfType(c)).ToArray(); }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var found = FindInChildren(type, includeInactive);
            // none held: the first blank placeholder here or below takes it on, as its scene or prefab file would hold it
            var holder = found == null ? FirstPlaceholder(includeInactive) : null;
            if (holder != null) return Engine.PlaceholderComponent(holder, type);
            return found;
        }
        GameObject FirstPlaceholder(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !isAsset) return null;
            if (m_placeholder) return this;
            foreach (var child in m_transform.m_children)
            {
                var g = IsAlive(child) ? child.gameObject.FirstPlaceholder(includeInactive) : null;
                if (g != null) return g;
            }
            return null;
        }
        Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !isAsset) return null;
            var c = GetComponentNoPlaceholder(type);
            if (c != null) return c;
            foreach (var child in m_transform.m_children)
            {
                if (!IsAlive(child)) continue;
                var r = child.gameObject.FindInChildren(type, includeInactive);
                if (r != null) return r;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(false)); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !m_activeSelf) return;
            list.AddRange(GetComponents(type));
            foreach (var child in m_transform.m_children) if (IsAlive(child)) child.gameObject.CollectInChildren(type, includeInactive, list);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        /// <summary>
        /// includeInactive is ignored, and both overloads also search inactive parents. By default
        /// Unity skips components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                var c = t.gameObject.GetComponentNoPlaceholder(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        /// <summary>
        /// includeInactive is ignored here too, so components on inactive parents are always
        /// collected, unlike Unity's default.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (Transform t = m_transform; t != null; t = t.m_parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in m_components.ToArray())
                if (c is MonoBehaviour mb && IsAlive(mb)) any |= Engine.SendMessageTo(mb, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // options is ignored and a missing receiver is never reported. Unity logs an error
            // under RequireReceiver when nothing up the chain handles the message.
            for (Transform t = m_transform; t != null; t = t.m_parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            // Each object is sent the message with DontRequireReceiver, and options is only passed
            // down to children, so no missing receiver is ever reported here, unlike Unity under
            // RequireReceiver.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (var child in m_transform.m_children.ToArray()) if (IsAlive(child)) child.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        // ---- finding ----
        public static GameObject Find(string name) { return Engine.FindGameObject(name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.CompareTag(tag)); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.AllGameObjects().Where(g => g.activeInHierarchy && g.CompareTag(tag)).ToArray(); }
        /// <summary>
        /// The object gets only a MeshFilter and a MeshRenderer and no collider. Unity's
        /// CreatePrimitive also assigns the shape's mesh and adds a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) { var go = new GameObject(type.ToString()); go.AddComponent<MeshFilter>(); go.AddComponent<MeshRenderer>(); return go; }

        // ---- cloning / destruction ----
        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name);
            clone.m_activeSelf = m_activeSelf;
            clone.m_isAsset = true; // no messages until the whole tree is built
            clone.m_placeholder = m_placeholder;
            clone.m_tag = m_tag;
            clone.layer = layer;
            map[this] = clone;
            map[m_transform] = clone.m_transform;
            m_transform.CopyTo(clone.m_transform);
            foreach (var c in m_components)
            {
                if (c is Transform || !IsAlive(c)) continue;
                var cc = c.CloneFor(clone);
                map[c] = cc;
            }
            foreach (var child in m_transform.m_children)
            {
                if (!IsAlive(child)) continue;
                var cg = child.gameObject.CloneTree(map);
                cg.m_transform.m_parent = clone.m_transform;
                clone.m_transform.m_children.Add(cg.m_transform);
            }
            return clone;
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (activeInHierarchy) Deactivate();
            DestroyTree();
            m_transform.SetParentInternal(null);
        }
        void DestroyTree()
        {
            foreach (var child in m_transform.m_children.ToArray()) if (IsAlive(child)) child.gameObject.DestroyTree();
            foreach (var c in m_components.ToArray()) c.DestroyComponent(false);
            m_destroyed = true;
            Engine.Unregister(this);
        }
    }

    public partial class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject?.transform; } }
        public override string name { get { return m_gameObject != null ? m_gameObject.name : base.name; } set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return m_gameObject.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { m_gameObject.GetComponents(results); }
        public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return m_gameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(List<T> results) { m_gameObject.GetComponentsInChildren(results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_gameObject.GetComponentsInChildren(includeInactive, results); }
        public Component[] GetComponentsInChildren(Type type) { return m_gameObject.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_gameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
        public T GetComponentInParent<T>(bool includeInactive) { return m_gameObject.GetComponentInParent<T>(includeInactive); }
        public Component GetComponentInParent(Type type) { return m_gameObject.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>() { return m_gameObject.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return m_gameObject.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { m_gameObject.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, parameter, options); }

        // lifecycle hooks used by GameObject activation
        internal virtual void OnActivated()
        {
            if (!m_awoken) { m_awoken = true; }
        }
        internal virtual void OnDeactivated() { }
        internal Component CloneFor(GameObject owner) { return Engine.CloneComponent(this, owner); }
        internal void RemapReferences(Dictionary<Object, Object> map) { Engine.RemapReferences(this, map); }
        internal override void DestroyNow() { DestroyComponent(true); }
        internal virtual void DestroyComponent(bool detach)
        {
            if (m_destroyed) return;
            if (this is Transform && detach) { m_gameObject.DestroyNow(); return; }
            if (detach && m_gameObject.activeInHierarchy) OnDeactivated();
            OnDestroying();
            m_destroyed = true;
            if (detach) m_gameObject.m_components.Remove(this);
            Engine.UnregisterComponent(this);
        }
        internal virtual void OnDestroying() { }
    }

    public partial class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_enabledCalled;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_gameObject != null && m_gameObject.activeInHierarchy && m_awoken)
                {
                    if (value) CallEnable(); else CallDisable();
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
        internal override void OnActivated()
        {
            if (!m_awoken) { m_awoken = true; CallAwake(); }
            // once an enable: a child its parent's OnEnable already switched on is not enabled again by the same activation
            if (m_enabled && !m_destroyed && m_gameObject.activeInHierarchy && !m_enabledCalled) CallEnable();
        }
        internal override void OnDeactivated() { if (m_enabled && m_enabledCalled) CallDisable(); }
        internal virtual void CallAwake() { }
        internal virtual void CallEnable() { m_enabledCalled = true; }
        internal virtual void CallDisable() { m_enabledCalled = false; }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_started;
        internal List<Coroutine> m_coroutines = new List<Coroutine>();
        internal List<Engine.Invocation> m_invokes = new List<Engine.Invocation>();

        public bool useGUILayout { get; set; }
        public static void print(object message) { Debug.Log(message); }

        internal override void CallAwake() { Engine.CallMessage(this, "Awake"); }
        internal override void CallEnable() { base.CallEnable(); Engine.CallMessage(this, "OnEnable"); }
        internal override void CallDisable()
        {
            base.CallDisable();
            Engine.CallMessage(this, "OnDisable");
        }
        internal override void OnDeactivated()
        {
            base.OnDeactivated();
            StopAllCoroutines();
        }
        internal override void OnDestroying()
        {
            StopAllCoroutines();
            m_invokes.Clear();
            if (m_awoken) Engine.CallMessage(this, "OnDestroy");
        }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, null);
            m_coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            if (routine == null) return null;
            var co = new Coroutine(this, routine, methodName);
            // On an inactive object this overload returns null without logging anything. The
            // IEnumerator overload and Unity both report that error.
            if (m_gameObject == null || !m_gameObject.activeInHierarchy) return null;
            m_coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in m_coroutines.ToArray()) if (c.m_root == routine) c.Stop(); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var c in m_coroutines.ToArray()) if (c.m_methodName == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (var c in m_coroutines.ToArray()) c.Stop(); m_coroutines.Clear(); }

        // ---- Invoke ----
        public void Invoke(string methodName, float time) { m_invokes.Add(new Engine.Invocation { method = methodName, time = Time.time + time, repeat = -1 }); }
        /// <summary>
        /// repeatRate is stored without a check. Unity throws when the repeat rate is zero or too
        /// small.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) { m_invokes.Add(new Engine.Invocation { method = methodName, time = Time.time + time, repeat = repeatRate }); }
        public void CancelInvoke() { m_invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.method == methodName); }
        public bool IsInvoking() { return m_invokes.Count > 0; }
        public bool IsInvoking(string methodName) { return m_invokes.Any(i => i.method == methodName); }
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.CallMessage(so, "Awake");
            Engine.CallMessage(so, "OnEnable");
            return so;
        }
        public static ScriptableObject CreateInstance(string className)
        {
            var t = Engine.FindType(className);
            return t == null ? null : CreateInstance(t);
        }
    }
}
