// Engine stand-in (not Unity): coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        internal readonly string m_methodName;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        float m_waitUntil;
        int m_yieldFrame = -1;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner; m_root = routine; m_methodName = methodName;
            m_stack.Push(routine);
        }
        internal void Stop() { m_done = true; m_stack.Clear(); m_owner.m_coroutines.Remove(this); }

        bool Waiting(bool endOfFrame)
        {
            object w = m_wait;
            if (w == null) return endOfFrame || Time.frameCount == m_yieldFrame;
            if (w is WaitForEndOfFrame) return !endOfFrame;
            // A WaitForFixedUpdate reaches the final false below and resumes on the next frame's
            // update pass, unlike Unity, which resumes it after the fixed-update step.
            if (endOfFrame || Time.frameCount == m_yieldFrame) return true;
            if (w is WaitForSeconds) return Time.time + 1e-5f < m_waitUntil;
            if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup + 1e-5f < m_waitUntil;
            if (w is Coroutine c) return !c.m_done;
            if (w is AsyncOperation op) return !op.isDone;
            if (w is CustomYieldInstruction cy) return cy.keepWaiting;
            return false;
        }

        /// <summary>Called by the frame loop: after Update (endOfFrame false) and at the end of the frame (true).</summary>
        internal void Resume(bool endOfFrame)
        {
            if (m_done || Waiting(endOfFrame)) return;
            if (!Object.IsAlive(m_owner) || !m_owner.gameObject.activeInHierarchy) { Stop(); return; }
            m_wait = null;
            Step();
        }

        internal void Step()
        {
            while (!m_done && m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, m_owner);
                    Stop();
                    return;
                }
                if (m_done) return;
                if (!more) { m_stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { m_stack.Push(nested); continue; }
                m_wait = cur;
                m_yieldFrame = Time.frameCount;
                if (cur is WaitForSeconds ws) m_waitUntil = Time.time + ws.m_seconds;
                else if (cur is WaitForSecondsRealtime wr) m_waitUntil = Time.realtimeSinceStartup + wr.waitTime;
                else if (cur is CustomYieldInstruction cy && !cy.keepWaiting) { continue; }
                return;
            }
            if (!m_done) { m_done = true; m_owner.m_coroutines.Remove(this); }
        }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public partial class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0) m_until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup + 1e-5f >= m_until) { m_until = -1; return false; }
                return true;
            }
        }
    }
    public sealed partial class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return !m_predicate(); } }
    }
    public sealed partial class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return m_predicate(); } }
    }

    /// <summary>An operation that completes over frames (scene loads, asset loads, web requests).</summary>
    public partial class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;
        internal float m_progress;
        internal Action m_onActivate;
        public bool isDone { get { return m_isDone; } }
        public float progress { get { return m_isDone ? 1f : m_progress; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            if (m_isDone) return;
            m_isDone = true; m_progress = 1f;
            completed?.Invoke(this);
        }
        internal static AsyncOperation Done() { var op = new AsyncOperation(); op.Complete(); return op; }
    }
}
