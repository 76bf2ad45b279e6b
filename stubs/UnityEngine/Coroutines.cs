// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate { }

    /// <summary>
    /// Resumes after LateUpdate, since there is no rendering for Unity's end-of-frame point to
    /// follow.
    /// </summary>
    public sealed class WaitForEndOfFrame { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public sealed class Coroutine
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        double until;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal bool Ready(Wait phase)
        {
            if (done || !owner || wait != phase && !(phase == Wait.Frame && wait == Wait.Seconds)) return false;
            return phase != Wait.Frame || frame < Time.frameCount && (wait == Wait.Frame || Engine.time >= until);
        }

        // Advances the routine to its next yield; a nested IEnumerator (or CustomYieldInstruction) runs inside it.
        internal void Step()
        {
            while (!done)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Engine.LogException(ex); done = true; return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                frame = Time.frameCount;
                // Any other yield, a Coroutine included, waits one frame; Unity waits for a
                // yielded Coroutine to finish.
                wait = y is WaitForSeconds ? Wait.Seconds : y is WaitForFixedUpdate ? Wait.Fixed : y is WaitForEndOfFrame ? Wait.EndOfFrame : Wait.Frame;
                if (y is WaitForSeconds w) until = Engine.time + w.seconds;
                return;
            }
        }
    }
}
