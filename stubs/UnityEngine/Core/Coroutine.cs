// Stand-in for UnityEngine's Coroutine and yield instructions (WaitForSeconds, WaitUntil...) (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    /// A running routine: a stack of enumerators (nested IEnumerators run to completion first) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private int yieldFrame;
        private double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Root = routine;
            stack.Push(routine);
        }

        internal MonoBehaviour Owner { get; }

        internal IEnumerator Root { get; }

        internal bool Done { get; private set; }

        internal void Stop()
        {
            Done = true;
            stack.Clear();
            waitingFor = null;
        }

        internal bool IsWaitingFor(Coroutine other) => !Done && ReferenceEquals(waitingFor, other);

        /// Whether what the routine last yielded lets it go on in this frame's coroutine pass.
        internal bool IsReady()
        {
            if (Done)
            {
                return false;
            }
            switch (waitingFor)
            {
                case WaitForSeconds _:
                    return Time.frameCount > yieldFrame && Time.timeAsDouble >= resumeTime;
                case Coroutine other:
                    return other.Done;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return Time.frameCount > yieldFrame;
            }
        }

        /// Runs the routine until its next yield (or its end).
        internal void Step()
        {
            while (!Done)
            {
                if (Owner.isDestroyed || !Owner.gameObject.activeInHierarchy)
                {
                    Stop();
                    return;
                }
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (Done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Done = true;
                        Engine.ResumeWaitersOf(this);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = yielded;
                yieldFrame = Time.frameCount;
                if (yielded is WaitForSeconds wait)
                {
                    resumeTime = Time.timeAsDouble + wait.seconds;
                }
                return;
            }
        }
    }
}
