// Stand-in for the Unity engine: MonoBehaviour messages and coroutines, run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private readonly List<Coroutine> coroutines = new List<Coroutine>();
        private bool started;

        internal void OnAdded()
        {
            EngineLoop.Register(this);
            // Awake and OnEnable are sent even if the GameObject is inactive, where Unity waits
            // until it becomes active.
            Send("Awake");
            if (enabled)
            {
                Send("OnEnable");
            }
        }

        internal void OnRemoved()
        {
            if (enabled)
            {
                Send("OnDisable");
            }
            Send("OnDestroy");
            coroutines.Clear();
            EngineLoop.Unregister(this);
        }

        internal void OnEnabledChanged(bool value)
        {
            Send(value ? "OnEnable" : "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal void Tick()
        {
            // A disabled behaviour's coroutines pause here, while in Unity they keep running; an
            // inactive GameObject pauses them, where Unity stops them.
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Send("Start");
            }
            Send("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                c.Step();
                if (c.done)
                {
                    coroutines.Remove(c);
                }
            }
        }

        private void Send(string message)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            m?.Invoke(this, null);
        }
    }

    public class YieldInstruction
    {
        internal virtual bool keepWaiting => false;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float until;

        public WaitForSeconds(float seconds)
        {
            until = Time.time + seconds;
        }

        internal override bool keepWaiting => Time.time < until;
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        internal bool done;

        internal Coroutine(IEnumerator routine)
        {
            stack.Push(routine);
        }

        internal override bool keepWaiting => !done;

        /// <summary>Runs the routine up to its next yield, unless what it waits on is not over.</summary>
        internal void Step()
        {
            if (waitingOn is YieldInstruction y && y.keepWaiting)
            {
                return;
            }
            waitingOn = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingOn = top.Current;
                return;
            }
            done = true;
        }
    }
}
