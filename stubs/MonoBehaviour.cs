// Stand-in for UnityEngine's MonoBehaviour and its coroutines: Coroutine, WaitForSeconds, WaitUntil, WaitWhile.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // No active check: Unity refuses, with an error, to start a coroutine on an inactive
            // GameObject, while here it starts.
            var coroutine = new Coroutine { owner = this, root = routine };
            coroutine.stack.Push(routine);
            Host.Start(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutines(co => co.owner == this && co.root == routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal object wait;
        internal double until;
        internal int steppedFrame;
        internal bool done;

        internal bool Ready => wait switch
        {
            WaitForSeconds _ => Time.time >= until - 0.0001,
            WaitUntil w => w.predicate(),
            WaitWhile w => !w.predicate(),
            Coroutine c => c.done,
            _ => true,
        };

        /// <summary>Runs to the next yield that waits; a nested IEnumerator runs to its end before its caller goes on.</summary>
        internal void Step()
        {
            steppedFrame = Host.frame;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    if (done) return;
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (done) return;
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = top.Current;
                if (wait is WaitForSeconds w) until = Time.time + w.seconds;
                // WaitUntil and WaitWhile are checked at once, as Unity runs them as nested routines.
                if (!((wait is WaitUntil || wait is WaitWhile) && Ready)) return;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class WaitWhile
    {
        internal readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }
}
