// Stand-in for the promises that ZenFulcrum Embedded Browser returns (CallFunction, EvalJSCSP).
// A promise here is only ever resolved, never rejected: Then callbacks run when it resolves, or at
// once if it already has; an exception in a callback goes to whoever resolves it.
using System;
using System.Collections.Generic;

namespace ZenFulcrum.EmbeddedBrowser
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);

        void Done();
    }

    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);

        void Done();
    }

    public sealed class Promise<T> : IPromise<T>, IPromise
    {
        private readonly List<Action<T>> callbacks = new List<Action<T>>();
        private T result;

        public bool IsResolved { get; private set; }

        public void Resolve(T value)
        {
            if (IsResolved)
            {
                return;
            }
            IsResolved = true;
            result = value;
            Action<T>[] pending = callbacks.ToArray();
            callbacks.Clear();
            foreach (Action<T> a in pending)
            {
                a(value);
            }
        }

        public IPromise Then(Action<T> onResolved)
        {
            Promise<T> next = new Promise<T>();
            Action<T> run = v =>
            {
                onResolved(v);
                next.Resolve(v);
            };
            if (IsResolved)
            {
                run(result);
            }
            else
            {
                callbacks.Add(run);
            }
            return next;
        }

        IPromise IPromise.Then(Action onResolved)
        {
            return Then(v => onResolved());
        }

        public void Done()
        {
        }
    }
}
