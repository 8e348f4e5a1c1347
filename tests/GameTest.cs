using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using LTServer;

namespace Tests
{
    /// <summary>
    /// A game test: the server stand-in runs in the test's own process, the game in one of its
    /// own (GameSession.Run), with the SDK's data copied to a fresh folder.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly ServerStandIn Server = new ServerStandIn(GameSession.Port);
        protected readonly string Dir = GameSession.NewDir();

        protected GameTest()
        {
            Server.Start();
        }

        public void Dispose()
        {
            Server.Stop();
            try
            {
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }

        protected string Game(Action body, string input = null)
        {
            return GameSession.Run(Dir, body, input);
        }

        /// <summary>Waits until the server's state satisfies the condition.</summary>
        protected bool ServerSees(Func<ServerState, bool> condition, double seconds = 5)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!Server.State.With(condition))
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                {
                    return false;
                }
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
