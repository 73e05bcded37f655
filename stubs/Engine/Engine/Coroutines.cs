// The engine stand-in's coroutine and Invoke scheduler, run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Engine
{
    internal enum Phase { Fixed, Update, EndOfFrame }

    internal static class Coroutines
    {
        private static List<Coroutine> _all = new List<Coroutine>();

        internal static void Clear() { _all = new List<Coroutine>(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            _all.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine up to its next yield (nested enumerators run at once).
        private static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                if (co.Stack.Count == 0)
                {
                    co.Done = true;
                    return;
                }
                IEnumerator top = co.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Done = true;
                    return;
                }
                if (!more)
                {
                    co.Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    co.Stack.Push((IEnumerator)y);
                    continue;
                }
                co.Waiting = y;
                co.YieldFrame = Time.frameCount;
                if (y is WaitForSeconds)
                {
                    co.ResumeAt = Time.time + ((WaitForSeconds)y).Seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.YieldFrame = Runtime.BeforeEndOfFrame ? Time.frameCount - 1 : Time.frameCount;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co, Phase phase)
        {
            object w = co.Waiting;
            if (w is Coroutine)
            {
                return ((Coroutine)w).Done;
            }
            if (Time.frameCount <= co.YieldFrame)
            {
                return false;
            }
            if (w is WaitForEndOfFrame)
            {
                return phase == Phase.EndOfFrame;
            }
            if (w is WaitForFixedUpdate)
            {
                // This resumes in the single Fixed phase at the start of a later frame. Unity's
                // fixed step may run zero or several times in a frame, so the wait can end after a
                // different number of frames.
                return phase == Phase.Fixed;
            }
            if (phase != Phase.Update)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= co.ResumeAt;
            }
            PropertyInfo isDone = w == null ? null : w.GetType().GetProperty("isDone");
            return isDone == null || (bool)isDone.GetValue(w);
        }

        internal static void Resume(Phase phase)
        {
            foreach (Coroutine co in _all.ToArray())
            {
                if (co.Done)
                {
                    continue;
                }
                if (co.Owner._destroyed || !co.Owner.gameObject.activeInHierarchy)
                {
                    co.Done = true;
                }
                else if (Ready(co, phase))
                {
                    Advance(co);
                }
            }
            _all.RemoveAll(c => c.Done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in _all)
            {
                if (co.Owner == owner)
                {
                    co.Done = true;
                }
            }
        }
    }

    internal static class Invokes
    {
        private class Entry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public bool Cancelled;
        }

        private static List<Entry> _all = new List<Entry>();

        internal static void Clear() { _all = new List<Entry>(); }

        internal static void Add(MonoBehaviour owner, string method, float time)
        {
            _all.Add(new Entry { Owner = owner, Method = method, Due = Time.time + time });
        }

        internal static void Run()
        {
            foreach (Entry e in _all.ToArray())
            {
                if (e.Cancelled || e.Owner._destroyed)
                {
                    e.Cancelled = true;
                    continue;
                }
                if (Time.time < e.Due)
                {
                    continue;
                }
                e.Cancelled = true;
                // A name that matches no parameterless method is skipped silently here, because
                // Call returns null for a missing method. Unity logs an error that the invoked
                // method couldn't be called.
                Runtime.Call(e.Owner, Runtime.FindMethod(e.Owner.GetType(), e.Method, 0), null);
            }
            _all.RemoveAll(e => e.Cancelled);
        }
    }
}
