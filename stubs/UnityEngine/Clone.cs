// Engine stand-in (not Unity): Instantiate's copy of a component - serialized data copied as Unity's serializer does, references into the copied tree remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static partial class Engine
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static bool IsCore(Type t) { return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour); }

        /// <summary>A new component of the same type on owner: the engine's own state is copied (fresh event listeners, own lists);
        /// the game's serialized fields are deep-copied; its other fields keep their initial values, as after Unity's Instantiate.</summary>
        internal static Component CloneComponent(Component src, GameObject owner)
        {
            Type type = src.GetType();
            var c = (Component)Activator.CreateInstance(type, true);
            for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsLiteral) continue;
                    object v = f.GetValue(src);
                    // a fresh event, with the calls the file wires (an event trigger's entries each their own)
                    if (v is UnityEventBase wired) { (f.GetValue(c) as UnityEventBase)?.m_persistent.AddRange(wired.m_persistent.ConvertAll(CopyCall)); continue; }
                    if (v is List<EventSystems.EventTrigger.Entry> entries)
                    {
                        f.SetValue(c, entries.ConvertAll(e => { var copy = new EventSystems.EventTrigger.Entry { eventID = e.eventID }; copy.callback.m_persistent.AddRange(e.callback.m_persistent.ConvertAll(CopyCall)); return copy; }));
                        continue;
                    }
                    if (engine) f.SetValue(c, CopyContainer(v));
                    else if (IsSerialized(f) && UnitySerializable(f.FieldType)) f.SetValue(c, CloneValue(v, 0));
                }
            }
            if (src is Behaviour sb) ((Behaviour)c).m_enabled = sb.m_enabled;
            c.m_gameObject = owner;
            owner.m_components.Add(c);
            RegisterComponent(c);
            return c;
        }

        static UnityEventBase.PersistentCall CopyCall(UnityEventBase.PersistentCall call)
        {
            return new UnityEventBase.PersistentCall { target = call.target, method = call.method, arguments = call.arguments, off = call.off, named = call.named };
        }

        static object CopyContainer(object v)
        {
            if (v is Array a) return a.Clone();
            if (v != null && v.GetType().IsGenericType && (v is IList || v is IDictionary)) return Activator.CreateInstance(v.GetType(), v);
            return v;
        }

        static bool UnitySerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            // An array or list whose elements are arrays or lists passes when its innermost
            // element type does, so jagged and nested collections are deep-copied here, while
            // Unity does not serialize nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && UnitySerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return UnitySerializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        static object CloneValue(object v, int depth)
        {
            if (v == null || v is string || v is Object || v.GetType().IsValueType || depth > 10) return v;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CloneValue(copy.GetValue(i), depth + 1), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) copy.Add(CloneValue(e, depth + 1));
                return copy;
            }
            // The copy is made from the value's runtime type, so a subclass instance stays a
            // subclass; Unity's serializer, without SerializeReference, rebuilds the field's
            // declared type.
            Type t = v.GetType();
            if (!UnitySerializable(t)) return v;
            object n;
            try { n = Activator.CreateInstance(t, true); } catch { n = RuntimeHelpers.GetUninitializedObject(t); }
            for (Type l = t; l != null && l != typeof(object); l = l.BaseType)
                foreach (var f in l.GetFields(Declared))
                    if (IsSerialized(f) && UnitySerializable(f.FieldType)) f.SetValue(n, CloneValue(f.GetValue(v), depth + 1));
            return n;
        }

        static void RemapCalls(UnityEventBase wired, Dictionary<Object, Object> map)
        {
            foreach (var call in wired.m_persistent) if (call.target != null && map.TryGetValue(call.target, out var m)) call.target = m;
        }

        /// <summary>Points each reference into the copied tree (fields, arrays and lists of objects) at its copy.</summary>
        internal static void RemapReferences(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && !IsCore(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsLiteral) continue;
                    object v = f.GetValue(c);
                    if (v is Object o) { if (map.TryGetValue(o, out var m)) f.SetValue(c, m); }
                    else if (v is UnityEventBase wired) RemapCalls(wired, map);
                    else if (v is List<EventSystems.EventTrigger.Entry> entries) foreach (var e in entries) RemapCalls(e.callback, map);
                    else if (v is Object[] arr) { for (int i = 0; i < arr.Length; i++) if (arr[i] != null && map.TryGetValue(arr[i], out var me)) arr[i] = me; }
                    else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                    {
                        for (int i = 0; i < list.Count; i++) if (list[i] is Object eo && map.TryGetValue(eo, out var me)) list[i] = me;
                    }
                }
            }
        }
    }
}
