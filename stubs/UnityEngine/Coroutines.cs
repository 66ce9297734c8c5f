// Part of the engine stand-in: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static List<Coroutine> s_Running = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal string name;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        double until;
        int frame;
        internal bool done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, name = name };
            c.stack.Push(e);
            s_Running.Add(c);
            c.Step();
            return c;
        }

        internal void Stop() { done = true; s_Running.Remove(this); }
        internal static void StopAll(MonoBehaviour mb) { foreach (var c in s_Running.Where(c => c.owner == mb).ToList()) c.Stop(); }

        // runs until the next yield that waits; a yielded IEnumerator runs nested
        void Step()
        {
            while (!done && stack.Count > 0)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                var y = stack.Peek().Current;
                if (y is IEnumerator inner) { stack.Push(inner); continue; }
                wait = y;
                frame = Time.frameCount;
                until = y is WaitForSeconds w ? Time.s_Time + w.seconds : y is WaitForSecondsRealtime r ? Time.s_Realtime + r.seconds : 0;
                return;
            }
            Stop();
        }

        bool Ready()
        {
            if (frame == Time.frameCount) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.s_Time + 1e-6 >= until;
                case WaitForSecondsRealtime _: return Time.s_Realtime + 1e-6 >= until;
                case WaitUntil u: return u.predicate();
                case Coroutine c: return c.done;
                // Any other yielded value, null included, resumes on the next frame. Unity does
                // the same for null, but it gives WaitForFixedUpdate and WaitForEndOfFrame their
                // own timing, and this stub lacks both.
                default: return true;
            }
        }

        internal static void RunAll()
        {
            foreach (var c in s_Running.ToList())
            {
                if (c.done) continue;
                if (c.owner.m_Destroyed || !c.owner.gameObject.m_Live) { c.Stop(); continue; }
                bool ready;
                try { ready = c.Ready(); }
                catch (Exception e) { Debug.LogException(e); c.Stop(); continue; }
                if (ready) c.Step();
            }
        }
    }
}
