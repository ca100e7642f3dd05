// Stand-in for Unity's coroutine machinery (UnityEngine): Coroutine, YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, and the scheduler the Host's frame loop steps. A coroutine waits on null (next frame),
// WaitForSeconds (scaled frame time), WaitForEndOfFrame, another Coroutine or IEnumerator (nested), an
// AsyncOperation or a WWW (until done). It stops when its MonoBehaviour is destroyed or its object deactivated.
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

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int yieldFrame;
        internal bool endOfFrame;
        internal double resumeAt = double.NegativeInfinity;
        internal Func<bool> until;
        internal bool nested;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + ((object)owner == null ? "" : owner.name) + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void Step(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.done) return;
            if (!more) { Finish(co); return; }
            Wait(co, co.routine.Current);
        }

        static void Wait(Coroutine co, object y)
        {
            co.yieldFrame = Time.frame;
            co.endOfFrame = false;
            co.resumeAt = double.NegativeInfinity;
            co.until = null;
            co.nested = false;
            if (y is IEnumerator) y = Start(co.owner, (IEnumerator)y, null);
            if (y is WaitForSeconds) co.resumeAt = Time.now + ((WaitForSeconds)y).seconds - 1e-6;
            else if (y is WaitForEndOfFrame) co.endOfFrame = true;
            else if (y is AsyncOperation) { AsyncOperation op = (AsyncOperation)y; co.until = () => op.isDone; }
            else if (y is WWW) { WWW w = (WWW)y; co.until = () => w.isDone; }
            else if (y is Coroutine && !((Coroutine)y).done) { co.nested = true; ((Coroutine)y).waiters.Add(co); }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (Coroutine w in co.waiters.ToArray())
                if (!w.done && w.nested) { w.nested = false; Step(w); }
            co.waiters.Clear();
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in running)
                if (!co.done && ReferenceEquals(co.owner, owner) && match(co)) co.done = true;
        }

        /// <summary>One pass of the frame loop: endOfFrame picks the WaitForEndOfFrame waiters, else the rest.</summary>
        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.nested || co.endOfFrame != endOfFrame) continue;
                if (!endOfFrame && co.yieldFrame >= Time.frame) continue;
                if (Time.now < co.resumeAt) continue;
                if (co.until != null && !co.until()) continue;
                Step(co);
            }
            running.RemoveAll(c => c.done);
        }
    }
}
