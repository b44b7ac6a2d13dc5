// Part of the engine stand-in: coroutines and what they yield (WaitForSeconds, WaitForEndOfFrame, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>An IEnumerator stepped once a frame, resumed when what it yielded is ready.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object wait;
        float resumeAt;
        int lastStep;
        bool done;
        Coroutine waiter;

        Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        /// <summary>Runs the first step at once, as the engine does.</summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            running.Add(c);
            c.Advance();
            return c;
        }

        void Advance()
        {
            lastStep = Time.frameCount;
            bool more = false;
            if (owner.destroyed) { Finish(); return; }
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); }
            if (!more) { Finish(); return; }
            wait = routine.Current;
            if (wait is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)wait).seconds;
            if (wait is IEnumerator) wait = owner.StartCoroutine((IEnumerator)wait);
            Coroutine child = wait as Coroutine;
            if (child != null && !child.done) child.waiter = this;
        }

        void Finish()
        {
            done = true;
            running.Remove(this);
            // the coroutine waiting on this one goes on in the same frame
            if (waiter != null && !waiter.done && waiter.wait == this) waiter.Advance();
        }

        bool Ready()
        {
            if (wait == null) return true;
            if (wait is WaitForEndOfFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= resumeAt;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            if (wait is WWW) return ((WWW)wait).isDone;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            return true;
        }

        /// <summary>The per-frame pass (after Update); a coroutine steps at most once a frame here.</summary>
        internal static void StepAll()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) c.Finish();
                else if (c.lastStep != Time.frameCount && c.Ready()) c.Advance();
            }
        }

        /// <summary>The end-of-frame pass, for those that yielded WaitForEndOfFrame.</summary>
        internal static void EndOfFrame()
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame) c.Advance();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
                if (c.owner == (object)owner) { c.done = true; running.Remove(c); }
        }

        internal static void Clear() { running.Clear(); }
    }

    /// <summary>An operation that completes over a couple of frames (progress 0, 0.5, then done).</summary>
    public class AsyncOperation : YieldInstruction
    {
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        float stepProgress;
        Action onDone;

        public bool isDone { get; private set; }
        public float progress { get { return isDone ? 1f : stepProgress; } }

        internal static AsyncOperation Completed() { return new AsyncOperation { isDone = true }; }

        internal static AsyncOperation Later(Action onDone)
        {
            AsyncOperation op = new AsyncOperation { onDone = onDone };
            pending.Add(op);
            return op;
        }

        internal static void TickAll()
        {
            foreach (AsyncOperation op in pending.ToArray())
            {
                // Progress moves in fixed steps, and the operation completes on the second tick
                // whatever the work. In Unity, an operation finishes only when its underlying work
                // is done.
                op.stepProgress += 0.5f;
                if (op.stepProgress < 1f) continue;
                pending.Remove(op);
                if (op.onDone != null) op.onDone();
                op.isDone = true;
            }
        }

        internal static void Clear() { pending.Clear(); }
    }
}
