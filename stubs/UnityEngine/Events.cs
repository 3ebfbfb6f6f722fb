// Engine stand-in (not Unity): UnityEvent and UnityAction - events that invoke their listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);
    public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }
    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    [Serializable]
    public abstract partial class UnityEventBase
    {
        protected readonly List<Delegate> m_listeners = new List<Delegate>();
        /// <summary>The calls a scene or prefab file wires (target, its method, the argument the file passes): kept by
        /// Instantiate with their targets in the copy, called before the listeners the code adds; one the start wired from names
        /// (named) gives way to them.</summary>
        internal readonly List<PersistentCall> m_persistent = new List<PersistentCall>();
        internal class PersistentCall { public Object target; public string method; public object[] arguments; public bool off; public bool named; }
        public void RemoveAllListeners() { m_listeners.Clear(); }
        public int GetPersistentEventCount() { return m_persistent.Count; }
        public string GetPersistentMethodName(int index) { return m_persistent[index].method; }
        public Object GetPersistentTarget(int index) { return m_persistent[index].target; }
        public void SetPersistentListenerState(int index, UnityEventCallState state) { m_persistent[index].off = state == UnityEventCallState.Off; }
        internal int listenerCount { get { return m_listeners.Count + m_persistent.Count; } }
        /// <summary>A wired call with no arguments of its own (null) is a dynamic one: it takes the event's values.</summary>
        protected Delegate[] CallWiredAndGetListeners(params object[] values)
        {
            foreach (var call in m_persistent.ToArray())
                if (!call.off && !(call.named && m_listeners.Count > 0) && Object.IsAlive(call.target))
                    try { Engine.FindMethod(call.target.GetType(), call.method, (call.arguments ?? values).Length)?.Invoke(call.target, call.arguments ?? values); }
                    catch (System.Reflection.TargetInvocationException e) when (e.InnerException != null) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return m_listeners.ToArray();
        }
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_listeners.Add(call); }
        public void RemoveListener(UnityAction call) { m_listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction a in CallWiredAndGetListeners()) a(); }
    }
    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_listeners.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in CallWiredAndGetListeners(arg0)) a(arg0); }
    }
    [Serializable]
    public partial class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { m_listeners.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { m_listeners.Remove(call); }
        /// <summary>
        /// Wired calls get no event values here, so a dynamic one (null arguments) is looked up by
        /// its name with a parameter count of zero and invoked with no arguments. Unity passes arg0
        /// and arg1 to dynamic persistent calls. The three-argument Invoke below does the same.
        /// </summary>
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in CallWiredAndGetListeners()) a(arg0, arg1); }
    }
    [Serializable]
    public partial class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { m_listeners.Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { m_listeners.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> a in CallWiredAndGetListeners()) a(arg0, arg1, arg2); }
    }
}
