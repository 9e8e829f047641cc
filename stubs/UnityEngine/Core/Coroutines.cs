// Stand-in for Unity's yield instructions: YieldInstruction, WaitForSeconds (scaled time), Coroutine (handle)
// and AsyncOperation (completed). EngineLoop runs them.
// Does not do: yielding a Coroutine or an AsyncOperation, WaitForEndOfFrame, WaitForFixedUpdate,
// WaitUntil/WaitWhile, CustomYieldInstruction, isDone, priority.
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
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal double m_resumeAt;
        internal int m_lastFrame = -1;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public event Action<AsyncOperation> completed;

        internal void Complete() => EngineLoop.SafeInvoke(completed, this);
    }
}
