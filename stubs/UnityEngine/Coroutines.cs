// Stand-in for Unity's coroutine scheduler: runs until the first yield at once, then resumes after Update (null,
// WaitForSeconds in scaled time, a finished Coroutine) or after a fixed step (WaitForFixedUpdate); nested
// IEnumerators run inside their parent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                // Unity reports this case as an error, not as a warning.
                Debug.LogWarningFormat("Coroutine couldn't be started because the game object '{0}' is inactive!", owner.name);
                co.done = true;
                return co;
            }
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null)
                Finish(co);
        }

        internal static void StopAll(Component owner)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == owner)
                    Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            foreach (Coroutine w in running.ToArray())
                if (w.waitingFor == co && !w.done)
                    Advance(w);
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    co.stack.Clear();
                }
                if (co.done)
                    return;
                if (!more)
                {
                    if (co.stack.Count > 0)
                        co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                Coroutine inner = y as Coroutine;
                if (inner != null && inner.done)
                    continue;
                WaitForSeconds wait = y as WaitForSeconds;
                co.frame = Time.frameCount;
                co.waitingFor = wait != null ? (object)(Time.time + wait.seconds) : y is WaitForFixedUpdate || inner != null ? y : null;
                return;
            }
            Finish(co);
        }

        // After Update (fixed == false) or after a fixed step (fixed == true).
        internal static void Resume(bool fixedStep)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done)
                    continue;
                object w = co.waitingFor;
                bool due = fixedStep ? w is WaitForFixedUpdate : co.frame < Time.frameCount && (w == null || (w is float && Time.time >= (float)w));
                if (due)
                    Advance(co);
            }
        }

        internal static void Reset() { running.Clear(); }
    }
}
