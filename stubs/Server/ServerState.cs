// Stand-in for the publisher's server-side data (ucenter users and sessions, billing orders, gift
// codes, GSC notices, statistics): the settings file's seed data plus what the requests create,
// kept in memory. Everything here is guarded by ServerState.Sync; a test that reads or changes
// the collections while the server runs does it inside ServerState.With.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using LitJson;

namespace LTServer
{
    /// <summary>The settings file (server.json): port, seed data and the switches a test flips.</summary>
    public class ServerSettings
    {
        public int Port = 18511;
        public List<Account> Accounts = new List<Account>();
        /// <summary>Gift code -> gift id.</summary>
        public Dictionary<string, string> GiftCodes = new Dictionary<string, string>();
        public bool LoginNotice;
        public string LoginNoticePage = "/h5/notice/login";
        public bool ActivityNotice;
        public string ActivityNoticePage = "/h5/notice/activity";
        /// <summary>Game server ids ("" for none) whose notice status is refused.</summary>
        public List<string> NoticeRefusedServers = new List<string>();
        /// <summary>Game notice lists per noticeType ("login", "activity"); every value a string.</summary>
        public Dictionary<string, List<Dictionary<string, string>>> GameNotices = new Dictionary<string, List<Dictionary<string, string>>>();
        /// <summary>Activity id -> {activityName, activityContent}.</summary>
        public Dictionary<string, Dictionary<string, string>> Activities = new Dictionary<string, Dictionary<string, string>>();
        public string ActivityPage = "/h5/activity/detail";
        public List<string> Questionnaires = new List<string>();
        public string LatestVersion = "";
        /// <summary>A game older than this gets the forced update (code "1").</summary>
        public string ForcedVersion = "";
        public string UpdatePage = "/download";
        public string UpdateDescription = "";
        /// <summary>The update reply's fileSize; null leaves the optional key out.</summary>
        public string UpdateFileSize = "";
        public bool InitRefused;
        public string InitErrorCode = "2001";
        public string InitErrorDesc = "init refused";
        public string InitLimit = "0";
        public string InitLimitDesc = "";
        /// <summary>The login reply's user limit.isLimit ("3": the activation-code prompt, which nothing here passes).</summary>
        public string UserLimit = "0";
        public string Agreement = "0";
        public string AgreementVersion = "1";
        public string NoticeSwitch = "0";
        public string NoticeContent = "";
        public string HeartBeatInterval = "5";
        /// <summary>"" for none, else the heartbeat reply's limit.status ("2", "3", "4", "5").</summary>
        public string HeartbeatLimit = "";
        public string HeartbeatLimitDesc = "";
        /// <summary>CDN paths, answered as full URLs on this server.</summary>
        public List<string> Cdn = new List<string>();
        /// <summary>Web page paths answered with a plain HTML page; any other GET is 404.</summary>
        public List<string> Pages = new List<string>();

        public static ServerSettings Load(string path)
        {
            return JsonMapper.ToObject<ServerSettings>(File.ReadAllText(path));
        }
    }

    public class Account
    {
        public string Name;
        public string Password;
    }

    public class ServerUser
    {
        public string UserId;
        public string UserName = "";
        public string Password = "";
        public string Phone = "";
        public string Email = "";
        /// <summary>The device id of a tourist ("speedy") user.</summary>
        public string DeviceId = "";
        /// <summary>Third-party identities: platform ("steam" for Steam's "") + ":" + the provider's token.</summary>
        public List<string> ThirdKeys = new List<string>();
        public string PlatformId = "";
        public string OriginalUserType = "speedy";
        public string CurrentUserType = "speedy";
        /// <summary>The platform ids bound to this user.</summary>
        public List<string> BindChannelIds = new List<string>();
        public bool IsPayed;
    }

    public class Session
    {
        public string Id;
        /// <summary>The user logged in on this session; null before a login.</summary>
        public string UserId;
    }

    public class Order
    {
        public string UserId;
        /// <summary>The request's channelInfo (steamid, language, ...).</summary>
        public string ChannelInfo;
        public List<Dictionary<string, string>> Notifies = new List<Dictionary<string, string>>();
    }

    public class GiftUse
    {
        public string Code;
        public string GiftId;
        public string UserId;
    }

    public class StatLog
    {
        public string Id;
        public string Key;
        /// <summary>The log's val as JSON text.</summary>
        public string Val;
    }

    public class WalletBind
    {
        public string UserId;
        public string Code;
        public bool Bound;
        public string Address = "";
    }

    public class ServerState
    {
        public readonly object Sync = new object();
        public ServerSettings Settings;
        public readonly Dictionary<string, ServerUser> Users = new Dictionary<string, ServerUser>();
        public readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        /// <summary>Access token -> user id; every login issues one.</summary>
        public readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
        public readonly Dictionary<string, Order> Orders = new Dictionary<string, Order>();
        public readonly List<GiftUse> UsedGiftCodes = new List<GiftUse>();
        /// <summary>userRoleInfo requests, each as its flat fields plus "time".</summary>
        public readonly List<Dictionary<string, string>> Roles = new List<Dictionary<string, string>>();
        /// <summary>dataReport requests (reportType exit/logout/switch ...).</summary>
        public readonly List<Dictionary<string, string>> Reports = new List<Dictionary<string, string>>();
        public readonly List<Dictionary<string, string>> Heartbeats = new List<Dictionary<string, string>>();
        public readonly List<StatLog> StatLogs = new List<StatLog>();
        /// <summary>Wallet binding per user id.</summary>
        public readonly Dictionary<string, WalletBind> Wallets = new Dictionary<string, WalletBind>();
        /// <summary>The request headers of the last ucenter request per service ("userRoleInfo" ...).</summary>
        public readonly Dictionary<string, NameValueCollection> Headers = new Dictionary<string, NameValueCollection>();
        private int nextUser = 10001;
        private int nextOrder = 1;

        public ServerState(ServerSettings settings)
        {
            Settings = settings;
            foreach (Account a in settings.Accounts)
            {
                AddAccount(a.Name, a.Password);
            }
        }

        /// <summary>Runs f under the lock (for tests touching the state while requests arrive).</summary>
        public T With<T>(Func<ServerState, T> f)
        {
            lock (Sync)
            {
                return f(this);
            }
        }

        public void With(Action<ServerState> f)
        {
            lock (Sync)
            {
                f(this);
            }
        }

        public ServerUser NewUser(string type)
        {
            lock (Sync)
            {
                ServerUser u = new ServerUser { UserId = (nextUser++).ToString(), OriginalUserType = type, CurrentUserType = type };
                Users[u.UserId] = u;
                return u;
            }
        }

        public ServerUser AddAccount(string name, string password)
        {
            lock (Sync)
            {
                ServerUser u = FindAccount(name) ?? NewUser("common");
                u.UserName = name;
                u.Password = password;
                return u;
            }
        }

        /// <summary>An account user by user name, phone or email.</summary>
        public ServerUser FindAccount(string name)
        {
            lock (Sync)
            {
                return Users.Values.FirstOrDefault(u => u.Password != "" && name != ""
                    && (u.UserName == name || u.Phone == name || u.Email == name));
            }
        }

        public ServerUser Find(Func<ServerUser, bool> match)
        {
            lock (Sync)
            {
                return Users.Values.FirstOrDefault(match);
            }
        }

        public Session NewSession()
        {
            lock (Sync)
            {
                Session s = new Session { Id = Guid.NewGuid().ToString("N") };
                Sessions[s.Id] = s;
                return s;
            }
        }

        public string IssueToken(ServerUser u)
        {
            lock (Sync)
            {
                string token = "T" + Guid.NewGuid().ToString("N");
                Tokens[token] = u.UserId;
                return token;
            }
        }

        /// <summary>A new order number: time stamp and a running count.</summary>
        public int NextOrder()
        {
            lock (Sync)
            {
                return nextOrder++;
            }
        }
    }
}
