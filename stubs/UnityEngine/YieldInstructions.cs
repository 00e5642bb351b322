// Stand-in for the game engine: what a coroutine may yield, and the handle of a running coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>(); // nested IEnumerators run as sub-coroutines
        internal object m_Wait;    // what the routine last yielded
        internal int m_Frame;      // frame of that yield
        internal double m_Until;   // for WaitForSeconds
        internal bool m_Done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Stack.Push(routine); }
    }

    // Scaled game time (Time.time).
    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // The engine resumes the coroutine once keepWaiting turns false (checked once a frame).
    public abstract class CustomYieldInstruction : IEnumerator {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
}
