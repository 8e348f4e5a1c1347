// Stand-in for the Steam client as seen through Steamworks.NET (namespace Steamworks): only the
// members that LTBase_Channels_Steam calls, plus SteamOverlay for the host. It talks to no Steam.
// - SteamAPI.Init() always succeeds. Values come from this machine: the persona name is the OS
//   user name, the steam id is derived from it, the app id is read from steam_appid.txt in the
//   working directory (480 if there is none), the language is "english".
//   The other calls throw InvalidOperationException before Init, as Steamworks.NET does.
// - Callbacks: answers are queued from any thread and dispatched on the main thread by
//   SteamAPI.RunCallbacks(), which the SteamManager script calls in its Update on each frame.
// - Micro-transactions: in Steam the publisher's server opens the transaction, the overlay asks
//   the user, and the client receives MicroTxnAuthorizationResponse_t. Here a Register call
//   (not Create) on a Callback<MicroTxnAuthorizationResponse_t> stands for "the overlay asks the
//   user": one MicroTxnAuthorizationResponse_t is queued for that callback, with m_unAppID = the
//   app id, m_ulOrderID = a new order number of the stand-in's own and
//   m_bAuthorized = 0 (unpaid). Only a test's own call SteamOverlay.AuthorizeNext() makes it 1,
//   for the next answer only; the stand-in never calls it itself.
// - GetAuthSessionTicketResponse_t is declared for the caller's handler; nothing sends it.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
    }

    public struct HAuthTicket
    {
        public uint m_HAuthTicket;

        public override string ToString()
        {
            return m_HAuthTicket.ToString();
        }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong id)
        {
            m_SteamID = id;
        }

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }

    public struct GetAuthSessionTicketResponse_t
    {
        public const int k_iCallback = 163;
        public HAuthTicket m_hAuthTicket;
        public EResult m_eResult;
    }

    public struct MicroTxnAuthorizationResponse_t
    {
        public const int k_iCallback = 152;
        public uint m_unAppID;
        public ulong m_ulOrderID;
        public byte m_bAuthorized;
    }

    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private DispatchDelegate handler;

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T> { handler = func };
        }

        /// <summary>Replaces the handler. For MicroTxnAuthorizationResponse_t it also makes the
        /// overlay ask the user, whose answer comes back on a later frame.</summary>
        public void Register(DispatchDelegate func)
        {
            handler = func;
            if (typeof(T) == typeof(MicroTxnAuthorizationResponse_t))
            {
                MicroTxnAuthorizationResponse_t answer = SteamOverlay.AskUser();
                SteamAPI.Queue(() => handler?.Invoke((T)(object)answer));
            }
        }
    }

    public static class SteamAPI
    {
        private static readonly ConcurrentQueue<Action> pending = new ConcurrentQueue<Action>();

        internal static bool Running { get; private set; }

        public static uint AppId { get; private set; }

        public static bool Init()
        {
            uint appId = 480;
            string file = Path.Combine(Environment.CurrentDirectory, "steam_appid.txt");
            if (File.Exists(file))
            {
                uint.TryParse(File.ReadAllText(file).Trim(), out appId);
            }
            AppId = appId;
            Running = true;
            return true;
        }

        public static void Shutdown()
        {
            Running = false;
            while (pending.TryDequeue(out _))
            {
            }
        }

        /// <summary>Dispatches the answers queued so far; call it on the main thread.</summary>
        public static void RunCallbacks()
        {
            int count = pending.Count;
            while (Running && count-- > 0 && pending.TryDequeue(out Action dispatch))
            {
                dispatch();
            }
        }

        internal static void Queue(Action dispatch)
        {
            pending.Enqueue(dispatch);
        }

        internal static void Check()
        {
            if (!Running)
            {
                throw new InvalidOperationException("Steamworks is not initialized.");
            }
        }
    }

    /// <summary>Host side: the user's answer in the Steam overlay.</summary>
    public static class SteamOverlay
    {
        private static long nextOrder = DateTimeOffset.UtcNow.ToUnixTimeSeconds() * 1000;
        private static int authorizeNext;

        /// <summary>The user will authorize the next transaction (that one only).</summary>
        public static void AuthorizeNext()
        {
            Interlocked.Exchange(ref authorizeNext, 1);
        }

        internal static MicroTxnAuthorizationResponse_t AskUser()
        {
            long order = Interlocked.Increment(ref nextOrder);
            return new MicroTxnAuthorizationResponse_t
            {
                m_unAppID = SteamAPI.AppId,
                m_ulOrderID = (ulong)order,
                m_bAuthorized = (byte)Interlocked.Exchange(ref authorizeNext, 0),
            };
        }
    }

    public static class SteamUser
    {
        public static bool BLoggedOn()
        {
            SteamAPI.Check();
            return true;
        }

        /// <summary>An individual account id: 76561197960265728 + a 32-bit FNV-1a hash of the user name.</summary>
        public static CSteamID GetSteamID()
        {
            SteamAPI.Check();
            uint hash = 2166136261;
            foreach (char c in Environment.UserName)
            {
                hash = (hash ^ c) * 16777619;
            }
            return new CSteamID(76561197960265728UL + hash);
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            SteamAPI.Check();
            return Environment.UserName;
        }
    }

    public static class SteamUtils
    {
        public static bool IsOverlayEnabled()
        {
            SteamAPI.Check();
            return true;
        }

        public static bool BOverlayNeedsPresent()
        {
            SteamAPI.Check();
            return false;
        }
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage()
        {
            SteamAPI.Check();
            return "english";
        }
    }
}
