// Stand-in for the Unity engine: the frame loop. Unity runs it by itself; here the host calls
// EngineLoop.RunFrame() from its main thread, over and over. Work from other threads (HTTP,
// Steam callbacks) is handed to the main thread with EngineLoop.Post.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();

        /// <summary>Runs an action on the main thread during the next frame.</summary>
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        /// <summary>One frame: posted work, then Start, Update and coroutines of each behaviour.</summary>
        public static void RunFrame()
        {
            Time.Advance();
            int count = posted.Count;
            while (count-- > 0 && posted.TryDequeue(out Action action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b == null)
                {
                    continue;
                }
                try
                {
                    b.Tick();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        /// <summary>Runs frames until the condition holds or the timeout passes; true if it held.</summary>
        public static bool RunUntil(Func<bool> condition, double timeoutSeconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > timeoutSeconds)
                {
                    return false;
                }
                RunFrame();
                Thread.Sleep(10);
            }
            return true;
        }

        internal static void Register(MonoBehaviour b)
        {
            behaviours.Add(b);
        }

        internal static void Unregister(MonoBehaviour b)
        {
            behaviours.Remove(b);
        }
    }

    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static double last;

        /// <summary>Seconds of scaled game time since start.</summary>
        public static float time { get; private set; }

        public static float timeScale { get; set; } = 1f;

        internal static void Advance()
        {
            double now = clock.Elapsed.TotalSeconds;
            time += (float)(now - last) * timeScale;
            last = now;
        }
    }
}
