// Part of the stand-in for the Unity engine: coroutines and what they can wait for.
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

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Coroutines.Wait wait;
        internal int waitFrame;
        internal int waitPhase;
        internal double waitUntil;
        internal Func<bool> waitDone;
        internal bool finished;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        internal enum Wait { Normal, Seconds, Until, EndOfFrame }

        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.methodName = methodName;
            co.routine = routine;
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine to its next yield and notes what it waits for.
        private static void Step(Coroutine co)
        {
            while (!co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.finished) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        ResumeWaiters(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.waitFrame = Engine.frameCount;
                co.waitPhase = Engine.phase;
                if (y is WaitForSeconds)
                {
                    co.wait = Wait.Seconds;
                    co.waitUntil = Engine.time + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForEndOfFrame) co.wait = Wait.EndOfFrame;
                else if (y is Coroutine)
                {
                    Coroutine other = (Coroutine)y;
                    if (other.finished) continue;
                    other.waiters.Add(co);
                    co.wait = Wait.Until;
                    co.waitDone = () => other.finished;
                }
                else if (y is AsyncOperation)
                {
                    AsyncOperation op = (AsyncOperation)y;
                    co.wait = Wait.Until;
                    co.waitDone = () => op.isDone;
                }
                else if (y is IEnumerator)
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                else co.wait = Wait.Normal;
                return;
            }
        }

        private static bool Ready(Coroutine co, Wait phase)
        {
            switch (co.wait)
            {
                case Wait.Normal:
                    return phase == Wait.Normal && Engine.frameCount > co.waitFrame;
                case Wait.Seconds:
                    return phase == Wait.Normal && Engine.frameCount > co.waitFrame && Engine.time >= co.waitUntil - 1e-6;
                case Wait.Until:
                    return phase == Wait.Normal && co.waitDone();
                case Wait.EndOfFrame:
                    return phase == Wait.EndOfFrame && (Engine.frameCount > co.waitFrame || co.waitPhase < Engine.PhaseEndOfFrame);
            }
            return false;
        }

        internal static void Resume(Wait phase)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.finished) continue;
                if (co.owner.isDestroyed || !co.owner.owner.activeInHierarchy) { Finish(co); continue; }
                bool ready;
                try
                {
                    ready = Ready(co, phase);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    continue;
                }
                if (ready) Step(co);
            }
        }

        // A coroutine that ran to its end lets those waiting for it go on at once, in the same frame.
        private static void ResumeWaiters(Coroutine done)
        {
            foreach (Coroutine w in done.waiters.ToArray())
                if (!w.finished && w.wait == Wait.Until && w.waitDone()) Step(w);
            done.waiters.Clear();
        }

        private static void Finish(Coroutine co)
        {
            co.finished = true;
            running.Remove(co);
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null && !co.finished) Finish(co);
        }

        internal static void StopByName(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner && co.methodName == methodName) Finish(co);
        }

        internal static void StopByRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner && co.routine == routine) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner) Finish(co);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running) co.finished = true;
            running.Clear();
        }
    }

    internal static class Invokes
    {
        private sealed class Call
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal double due;
            internal int frame;
        }

        private static readonly List<Call> calls = new List<Call>();

        internal static void Add(MonoBehaviour owner, string methodName, float delay)
        {
            calls.Add(new Call { owner = owner, methodName = methodName, due = Engine.time + Math.Max(0f, delay), frame = Engine.frameCount });
        }

        internal static void Run()
        {
            foreach (Call c in calls.ToArray())
            {
                if (c.owner.isDestroyed) { calls.Remove(c); continue; }
                if (Engine.frameCount <= c.frame || Engine.time < c.due - 1e-6) continue;
                calls.Remove(c);
                if (Lifecycle.Find(c.owner.GetType(), c.methodName) == null)
                    Debug.LogError("Trying to Invoke method: " + c.owner.GetType().Name + "." + c.methodName + " couldn't be called.");
                else Lifecycle.Call(c.owner, c.methodName);
            }
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            calls.RemoveAll(c => c.owner == (object)owner && (methodName == null || c.methodName == methodName));
        }

        internal static void Clear()
        {
            calls.Clear();
        }
    }
}
