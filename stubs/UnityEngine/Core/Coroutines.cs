// Stand-in for Unity's yield instructions: YieldInstruction, WaitForSeconds (scaled time), Coroutine (handle,
// yieldable: waits until it ends) and AsyncOperation (isDone, completed). EngineLoop runs them.
// Does not do: WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil/WaitWhile, CustomYieldInstruction, priority.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal double m_resumeAt;
        internal int m_lastFrame = -1;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            m_stack.Push(routine);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> m_completed;

        public bool isDone { get; private set; }

        // A handler added after completion is called at once (as in Unity).
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value?.Invoke(this);
                else m_completed += value;
            }
            remove { m_completed -= value; }
        }

        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            Action<AsyncOperation> handlers = m_completed;
            m_completed = null;
            EngineLoop.SafeInvoke(handlers, this);
        }
    }
}
