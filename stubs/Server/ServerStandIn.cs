// Stand-in for the publisher's servers (ucenter, billing, GSC notices, statistics, H5 pages) on
// 127.0.0.1, speaking the SDK's envelopes (LTBaseSdkDes). Answers are computed from the request
// and ServerState; API answers are always 200 with a valid envelope, pages 200 or 404.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using LitJson;
using ltbasesdk;

namespace LTServer
{
    public class ServerStandIn
    {
        private static readonly string[] TokenKeys = { "ticket", "idToken", "accessToken", "identityToken", "oauth_token", "code" };
        private HttpListener listener;

        public ServerStandIn(ServerSettings settings)
        {
            State = new ServerState(settings);
            Port = settings.Port;
        }

        /// <summary>The server.json next to this assembly (or the defaults) on the given port; 0 picks a free one.</summary>
        public ServerStandIn(int port) : this(LoadSettings(null, port))
        {
        }

        public ServerState State { get; }

        public int Port { get; private set; }

        public string BaseUrl => "http://127.0.0.1:" + Port;

        /// <summary>Receives one line per request served.</summary>
        public Action<string> Output { get; set; }

        private ServerSettings St => State.Settings;

        public static ServerSettings LoadSettings(string path, int port = -1)
        {
            string own = Path.Combine(Path.GetDirectoryName(typeof(ServerStandIn).Assembly.Location), "server.json");
            ServerSettings s = path != null ? ServerSettings.Load(path) : File.Exists(own) ? ServerSettings.Load(own) : new ServerSettings();
            if (port >= 0)
            {
                s.Port = port;
            }
            return s;
        }

        public void Start()
        {
            if (Port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            HttpListener l = new HttpListener();
            l.Prefixes.Add(BaseUrl + "/");
            l.Start();
            listener = l;
            new Thread(() => Loop(l)) { IsBackground = true, Name = "ServerStandIn" }.Start();
        }

        public void Stop()
        {
            HttpListener l = listener;
            listener = null;
            if (l != null)
            {
                l.Stop();
                l.Close();
            }
        }

        private void Loop(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = l.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        Serve(context);
                    }
                    catch (Exception)
                    {
                        // The client went away before it was read.
                    }
                });
            }
        }

        private sealed class Call
        {
            public string Ip;
            public string Query;
            public NameValueCollection Headers;
            public string What = "";
            public string Note;
        }

        private void Serve(HttpListenerContext context)
        {
            HttpListenerRequest req = context.Request;
            string raw = req.RawUrl ?? "/";
            int q = raw.IndexOf('?');
            string path = q < 0 ? raw : raw.Substring(0, q);
            Call c = new Call { Ip = req.RemoteEndPoint.Address.ToString(), Query = q < 0 ? "" : raw.Substring(q + 1), Headers = req.Headers };
            string text = null;
            bool html = false;
            try
            {
                text = Route(req, path, c, ref html);
            }
            catch (Exception e)
            {
                c.Note = "error " + e.Message;
            }
            Output?.Invoke(req.HttpMethod + " " + path + (c.What == "" ? "" : " " + c.What) + " -> "
                + (text == null ? "404" : c.Note ?? "ok"));
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text ?? Page("404", "Not found: " + WebUtility.HtmlEncode(path)));
                context.Response.StatusCode = text == null ? 404 : 200;
                context.Response.ContentType = (html || text == null ? "text/html" : "text/plain") + "; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        private string Route(HttpListenerRequest req, string path, Call c, ref bool html)
        {
            string body;
            using (StreamReader reader = new StreamReader(req.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            string gsc = path.StartsWith("/gsc/") ? path.Substring(4) : path;
            if (req.HttpMethod == "POST")
            {
                if (path == "/uc" || path == "/bc/steam/notify")
                {
                    return Ucenter(body, c);
                }
                if (path == "/bc/gameClient/main.do")
                {
                    return Billing(c);
                }
                if (path == "/st")
                {
                    return Statistics(body, c);
                }
                if (gsc.StartsWith("/api/sdk/"))
                {
                    return Gsc(gsc, c);
                }
            }
            if (req.HttpMethod == "GET")
            {
                html = true;
                return path == "/wallet/confirm" ? WalletConfirm(c) : IsPage(path) ? Page(path, "Stand-in page of the publisher's server.") : null;
            }
            return null;
        }

        private bool IsPage(string path)
        {
            lock (State.Sync)
            {
                return St.Pages.Contains(path) || path == St.LoginNoticePage || path == St.ActivityNoticePage
                    || path == St.ActivityPage || path == St.UpdatePage;
            }
        }

        private static string Page(string title, string text)
        {
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body><h1>"
                + title + "</h1><p>" + text + "</p></body></html>";
        }

        // ---- JSON helpers: every value a string unless the SDK's parser wants another type.

        private static string S(JsonData j, string key)
        {
            if (j == null || !j.IsObject || !j.Keys.Contains(key) || j[key] == null)
            {
                return "";
            }
            JsonData v = j[key];
            return v.IsString ? (string)v : v.IsObject || v.IsArray ? v.ToJson() : v.ToString();
        }

        private static JsonData Parse(string text)
        {
            JsonData r = string.IsNullOrEmpty(text) ? null : JsonMapper.ToObject(text);
            if (r == null || !r.IsObject)
            {
                throw new FormatException("not a JSON object");
            }
            return r;
        }

        private static JsonData Obj(params string[] kv)
        {
            JsonData o = new JsonData();
            o.SetJsonType(JsonType.Object);
            for (int i = 0; i + 1 < kv.Length; i += 2)
            {
                o[kv[i]] = kv[i + 1] ?? "";
            }
            return o;
        }

        private static JsonData Arr(IEnumerable<JsonData> items)
        {
            JsonData a = new JsonData();
            a.SetJsonType(JsonType.Array);
            foreach (JsonData i in items)
            {
                a.Add(i);
            }
            return a;
        }

        /// <summary>The request's string fields, flat, plus the time it arrived.</summary>
        private static Dictionary<string, string> Flat(JsonData r)
        {
            Dictionary<string, string> d = r.Keys.ToDictionary(k => k, k => S(r, k));
            d["time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return d;
        }

        // ---- Family A: ucenter envelope, dispatched on the decrypted service.

        private string Ucenter(string body, Call c)
        {
            JsonData reply;
            try
            {
                JsonData r = Parse(LTBaseSdkDes.LTBASE_Decrypt(body.Trim()));
                string service = S(r, "service");
                c.What = service.Substring(service.LastIndexOf('.') + 1);
                lock (State.Sync)
                {
                    State.Headers[c.What] = c.Headers;
                    reply = Service(c.What, r, c);
                }
            }
            catch (Exception e)
            {
                reply = Fail(c, "1001", "bad request: " + e.Message);
            }
            return LTBaseSdkDes.LTBASE_Encrypt(reply.ToJson());
        }

        private static JsonData Ok(Call c, JsonData data, string note = null)
        {
            c.Note = note ?? c.Note ?? "ok";
            JsonData o = Obj("status", "1", "errorCode", "0", "errorDesc", "");
            o["data"] = data ?? Obj();
            return o;
        }

        private static JsonData Fail(Call c, string code, string desc)
        {
            c.Note = "refused " + code + " " + desc;
            JsonData o = Obj("status", "0", "errorCode", code, "errorDesc", desc);
            o["data"] = Obj();
            return o;
        }

        private Session Sess(JsonData r)
        {
            State.Sessions.TryGetValue(S(r, "sessionId"), out Session s);
            return s;
        }

        private ServerUser SessionUser(JsonData r)
        {
            Session s = Sess(r);
            return s?.UserId == null ? null : State.Users[s.UserId];
        }

        private JsonData Service(string service, JsonData r, Call c)
        {
            switch (service)
            {
                case "init":
                    return Init(r, c);
                case "checkUpdate":
                    return CheckUpdate(r, c);
                case "userRoleInfo":
                    State.Roles.Add(Flat(r));
                    return Ok(c, null, "role " + S(r, "roleId") + " " + S(r, "roleName") + " of user " + S(r, "userId"));
                case "dataReport":
                    State.Reports.Add(Flat(r));
                    return Ok(c, null, S(r, "reportType") + " of user " + S(r, "userId"));
                case "heartbeat_v2":
                    State.Heartbeats.Add(Flat(r));
                    JsonData hb = Obj();
                    if (St.HeartbeatLimit != "")
                    {
                        hb["limit"] = Obj("status", St.HeartbeatLimit, "desc", St.HeartbeatLimitDesc);
                    }
                    return Ok(c, hb, "user " + S(r, "userId") + (St.HeartbeatLimit == "" ? "" : " limit " + St.HeartbeatLimit));
                case "steamNotify":
                    return Notify(r, c);
                case "walletBindStatus":
                case "walletBind":
                    return Wallet(service == "walletBind", r, c);
            }
            Session session = Sess(r);
            if (session == null)
            {
                return Fail(c, "1002", "invalid session");
            }
            switch (service)
            {
                case "createRandomDeviceId":
                    string id = "D" + Guid.NewGuid().ToString("N");
                    return Ok(c, Obj("randomDeviceId", id), id);
                case "speedyLogin":
                    string device = S(r, "deviceId");
                    if (device == "")
                    {
                        return Fail(c, "1001", "no deviceId");
                    }
                    ServerUser tourist = State.Find(u => u.DeviceId == device);
                    bool fresh = tourist == null;
                    if (fresh)
                    {
                        tourist = State.NewUser("speedy");
                        tourist.DeviceId = device;
                        tourist.UserName = "guest" + tourist.UserId;
                    }
                    return LoginOk(c, session, tourist, fresh ? "speedyRegister" : "speedyLogin");
                case "login":
                    ServerUser account = State.FindAccount(S(r, "loginName"));
                    if (account == null)
                    {
                        return Fail(c, "1003", "no such user");
                    }
                    return account.Password == S(r, "userPwd") ? LoginOk(c, session, account, "commonLogin") : Fail(c, "1004", "wrong password");
                case "userNameRegister":
                    string name = S(r, "userName");
                    if (name == "" || S(r, "userPwd") == "")
                    {
                        return Fail(c, "1001", "user name and password are needed");
                    }
                    if (State.FindAccount(name) != null)
                    {
                        return Fail(c, "1009", "user name taken");
                    }
                    return LoginOk(c, session, State.AddAccount(name, S(r, "userPwd")), "commonRegister");
                case "loginByAccessToken":
                    return State.Tokens.TryGetValue(S(r, "accessToken"), out string uid)
                        ? LoginOk(c, session, State.Users[uid], "accessTokenLogin") : Fail(c, "1005", "invalid access token");
                case "thirdHiddenLogin":
                    return ThirdLogin(r, c, session);
                case "BindThirdUserServer":
                case "hurryBindThirdUser":
                    return Bind(r, c, session);
            }
            return Fail(c, "1011", "unknown service");
        }

        private JsonData Init(JsonData r, Call c)
        {
            if (St.InitRefused)
            {
                return Fail(c, St.InitErrorCode, St.InitErrorDesc);
            }
            Session s = State.NewSession();
            string b = BaseUrl;
            JsonData data = Obj("sessionId", s.Id, "ip", c.Ip);
            data["initInfo"] = Obj("ucenterEntryUrl", b + "/uc", "sdkPageUrl", b + "/h5", "bcenterUrl", b + "/bc",
                "ucenterCoreUrl", b + "/uc", "ucenterHeartbeatUrl", b + "/uc", "gscFrontUrl", b + "/gsc/", "statisUrl", b + "/st",
                "heartBeatInterval", St.HeartBeatInterval, "pushServerUrl", "", "userVersion", "2");
            data["limit"] = Obj("isLimit", St.InitLimit, "limitDesc", St.InitLimitDesc);
            data["notice"] = Obj("switch", St.NoticeSwitch, "content", St.NoticeContent);
            data["agreement"] = Obj("switch", St.Agreement, "version", St.AgreementVersion);
            data["cdn"] = Arr(St.Cdn.Select(p => new JsonData(b + p)));
            return Ok(c, data, "session " + s.Id + (St.InitLimit == "0" ? "" : " limit " + St.InitLimit));
        }

        private JsonData UserJson(ServerUser u, string loginType, string token, Call c)
        {
            JsonData d = Obj("userId", u.UserId, "userIdV1", u.UserId, "userIdV2", u.UserId, "userName", u.UserName,
                "nickName", u.UserName, "phone", u.Phone, "email", u.Email, "userPlatformId", u.PlatformId, "loginType", loginType,
                "originalUserType", u.OriginalUserType, "currentUserType", u.CurrentUserType, "accessToken", token,
                "loginTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "isPayedUser", u.IsPayed ? "1" : "0",
                "deviceType", "0003", "snid", c.Headers["oChannel"] ?? "");
            d["bindPhone"] = Obj("isNeed", "0", "bindTokenId", "B" + u.UserId);
            d["limit"] = Obj("isLimit", St.UserLimit, "limitDesc", "");
            d["identityAuth"] = Obj("status", "1", "idNum", "", "realName", "");
            d["bindChannelIds"] = Arr(u.BindChannelIds.Select(p => new JsonData(p)));
            return d;
        }

        private JsonData LoginOk(Call c, Session s, ServerUser u, string loginType)
        {
            s.UserId = u.UserId;
            return Ok(c, UserJson(u, loginType, State.IssueToken(u), c), loginType + " user " + u.UserId + " " + u.UserName);
        }

        /// <summary>The third-party identity: platform (Steam sends "") and the provider's token.</summary>
        private static string ThirdKey(JsonData r, out string platform)
        {
            platform = S(r, "userPlatformId");
            JsonData p = r.Keys.Contains("sdkParams") ? r["sdkParams"] : null;
            string token = TokenKeys.Select(k => S(p, k)).FirstOrDefault(v => v != "") ?? "";
            platform = platform == "" ? "steam" : platform;
            return token == "" ? null : platform + ":" + token;
        }

        private JsonData ThirdLogin(JsonData r, Call c, Session s)
        {
            string key = ThirdKey(r, out string platform);
            if (key == null)
            {
                return Fail(c, "1001", "no provider token in sdkParams");
            }
            ServerUser u = State.Find(x => x.ThirdKeys.Contains(key));
            bool fresh = u == null;
            if (fresh)
            {
                u = State.NewUser("thirdHidden");
                u.UserName = platform + "_" + u.UserId;
                u.PlatformId = S(r, "userPlatformId");
                u.ThirdKeys.Add(key);
                u.BindChannelIds.Add(platform);
            }
            return LoginOk(c, s, u, fresh ? "thirdHiddenRegister" : "thirdHiddenLogin");
        }

        private JsonData Bind(JsonData r, Call c, Session s)
        {
            ServerUser u = s.UserId == null ? null : State.Users[s.UserId];
            string key = ThirdKey(r, out string platform);
            if (u == null || (S(r, "originalUserId") != "" && S(r, "originalUserId") != u.UserId))
            {
                return Fail(c, "1006", "not logged in");
            }
            if (key == null)
            {
                return Fail(c, "1001", "no provider token in sdkParams");
            }
            if (State.Find(x => x != u && x.ThirdKeys.Contains(key)) != null)
            {
                return Fail(c, "1008", "already bound to another user");
            }
            if (!u.ThirdKeys.Contains(key))
            {
                u.ThirdKeys.Add(key);
            }
            if (!u.BindChannelIds.Contains(platform))
            {
                u.BindChannelIds.Add(platform);
            }
            u.CurrentUserType = u.CurrentUserType == "speedy" ? "thirdHidden" : u.CurrentUserType;
            return Ok(c, UserJson(u, "thirdHiddenLogin", State.IssueToken(u), c), "bound " + platform + " to user " + u.UserId);
        }

        private static int CompareVersions(string a, string b)
        {
            string[] x = a.Split('.'), y = b.Split('.');
            for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                int.TryParse(i < x.Length ? x[i] : "0", out int p);
                int.TryParse(i < y.Length ? y[i] : "0", out int q);
                if (p != q)
                {
                    return p.CompareTo(q);
                }
            }
            return 0;
        }

        private JsonData CheckUpdate(JsonData r, Call c)
        {
            string game = S(r, "gameVersion");
            string code = St.ForcedVersion != "" && CompareVersions(St.ForcedVersion, game) > 0 ? "1"
                : St.LatestVersion != "" && CompareVersions(St.LatestVersion, game) > 0 ? "2" : "3";
            string version = St.LatestVersion != "" ? St.LatestVersion : St.ForcedVersion;
            JsonData update = Obj("code", code, "url", code == "3" ? "" : BaseUrl + St.UpdatePage,
                "description", St.UpdateDescription, "version", version);
            if (St.UpdateFileSize != null)
            {
                update["fileSize"] = St.UpdateFileSize;
            }
            return Ok(c, update, "game " + game + " code " + code);
        }

        private JsonData Notify(JsonData r, Call c)
        {
            string query = "&" + c.Query;
            int i = query.IndexOf("&orderId=");
            string id = i < 0 ? "" : query.Substring(i + 9).Split('&')[0];
            if (!State.Orders.TryGetValue(id, out Order o))
            {
                return Fail(c, "1010", "unknown order " + id);
            }
            o.Notifies.Add(Flat(r));
            if (State.Users.TryGetValue(o.UserId, out ServerUser u))
            {
                u.IsPayed = true;
            }
            return Ok(c, null, "order " + id + " steam order " + S(r, "steamOrderId"));
        }

        private JsonData Wallet(bool bind, JsonData r, Call c)
        {
            string uid = S(r, "userId");
            if (Sess(r) == null || !State.Users.ContainsKey(uid))
            {
                return Fail(c, "1006", "not logged in");
            }
            if (!State.Wallets.TryGetValue(uid, out WalletBind w))
            {
                w = State.Wallets[uid] = new WalletBind { UserId = uid };
            }
            JsonData data = Obj("bindStatus", w.Bound ? "1" : "0", "address", w.Address);
            if (bind)
            {
                w.Code = w.Bound ? w.Code : w.Code ?? Guid.NewGuid().ToString("N");
                data["qrCode"] = w.Bound ? "" : BaseUrl + "/wallet/confirm?code=" + w.Code;
            }
            return Ok(c, data, "user " + uid + (w.Bound ? " bound" : " not bound") + (bind && !w.Bound ? ", scan " + S(data, "qrCode") : ""));
        }

        private string WalletConfirm(Call c)
        {
            string code = c.Query.StartsWith("code=") ? c.Query.Substring(5).Split('&')[0] : "";
            c.What = code;
            lock (State.Sync)
            {
                WalletBind w = State.Wallets.Values.FirstOrDefault(x => x.Code == code && code != "");
                if (w == null)
                {
                    return null;
                }
                if (!w.Bound)
                {
                    using (SHA1 sha = SHA1.Create())
                    {
                        w.Address = "0x" + BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(w.UserId + code))).Replace("-", "").ToLowerInvariant();
                    }
                    w.Bound = true;
                }
                c.Note = "wallet of user " + w.UserId + " bound to " + w.Address;
                return Page("Wallet bound", w.Address);
            }
        }

        // ---- Family C: billing, ?jsonStr=<data with k>&dk=<k with the default key>, raw query.

        private string Billing(Call c)
        {
            string q = c.Query;
            int i = q.IndexOf("jsonStr=");
            int j = i < 0 ? -1 : q.IndexOf("&dk=", i);
            string key = j < 0 ? "" : LTBaseSdkDes.LTBASE_Decrypt(q.Substring(j + 4));
            JsonData reply;
            try
            {
                JsonData r = Parse(LTBaseSdkDes.LTBASE_DecryptDataKey(q.Substring(i + 8, j - i - 8), key));
                JsonData common = r["common"], options = r["options"];
                c.What = S(common, "interfaceId");
                lock (State.Sync)
                {
                    reply = c.What == "0002" ? NewOrder(common, options, c)
                        : c.What == "0008" ? Gift(common, options, c) : Bill(c, "0", "10003", "unknown interface", Obj());
                }
            }
            catch (Exception e)
            {
                reply = Bill(c, "0", "10000", "bad request: " + e.Message, Obj());
            }
            return key == "" ? LTBaseSdkDes.LTBASE_Encrypt(reply.ToJson()) : LTBaseSdkDes.LTBASE_EncryptDataKey(reply.ToJson(), key);
        }

        private static JsonData Bill(Call c, string status, string reset, string desc, JsonData options)
        {
            c.Note = status == "1" && reset == "0" ? c.Note ?? "ok"
                : (c.Note == null ? "" : c.Note + ": ") + (status == "1" ? "" : "refused ") + reset + (desc == "" ? "" : " " + desc);
            JsonData o = new JsonData();
            o["common"] = Obj("status", status, "reset", reset, "desc", desc);
            o["options"] = options;
            return o;
        }

        private JsonData NewOrder(JsonData common, JsonData opt, Call c)
        {
            ServerUser u = SessionUser(common);
            if (u == null || (S(opt, "userId") != "" && S(opt, "userId") != u.UserId))
            {
                return Bill(c, "0", "10001", "not logged in", Obj());
            }
            string cash = S(opt, "chargeCash");
            if (!decimal.TryParse(cash, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal price) || price <= 0)
            {
                return Bill(c, "0", "10002", "bad price " + cash, Obj());
            }
            int n = State.NextOrder();
            string id = DateTime.Now.ToString("yyyyMMddHHmmss") + n.ToString("D4");
            JsonData data = Obj("steamOrderid", (7000000000L + n).ToString(), "steamTransid", (9000000000L + n).ToString(),
                "notify_url", BaseUrl + "/bc/steam/notify?orderId=" + id, "ageSettingFlag", "0");
            State.Orders[id] = new Order { UserId = u.UserId, ChannelInfo = S(opt, "channelInfo") };
            JsonData options = Obj("orderId", id, "chargeType", "steam", "combinePrice", cash);
            options["currencyPrice"] = (int)Math.Round(price * 100);
            options["data"] = data;
            c.Note = "order " + id + " " + S(opt, "propId") + " " + cash + " for user " + u.UserId;
            return Bill(c, "1", "0", "", options);
        }

        private JsonData Gift(JsonData common, JsonData opt, Call c)
        {
            ServerUser u = SessionUser(common);
            string code = S(opt, "gamecode"), ext = S(opt, "extendParams");
            c.Note = "code " + code;
            JsonData options = Obj("extendParams", ext);
            if (u == null)
            {
                return Bill(c, "1", "660001", "not logged in", options);
            }
            if (S(opt, "roleId") == "")
            {
                return Bill(c, "1", "660023", "no role", options);
            }
            if (!St.GiftCodes.TryGetValue(code, out string giftId))
            {
                return Bill(c, "1", "660019", "no such code", options);
            }
            if (State.UsedGiftCodes.Any(g => g.Code == code && g.UserId == u.UserId))
            {
                return Bill(c, "1", "660020", "already used", options);
            }
            State.UsedGiftCodes.Add(new GiftUse { Code = code, GiftId = giftId, UserId = u.UserId });
            options["giftId"] = giftId;
            return Bill(c, "1", "660021", "gift " + giftId, options);
        }

        // ---- Family D: statistics, plain JSON in, "{}" out.

        private string Statistics(string body, Call c)
        {
            try
            {
                JsonData r;
                try
                {
                    r = Parse(body);
                }
                catch (JsonException)
                {
                    // LitJson writes an empty val node as nothing ("val":}); read it as {}.
                    r = Parse(Regex.Replace(body, @""":(?=[,}\]])", "\":{}"));
                }
                JsonData logs = r["logs"];
                lock (State.Sync)
                {
                    for (int i = 0; i < logs.Count; i++)
                    {
                        State.StatLogs.Add(new StatLog { Id = S(logs[i], "id"), Key = S(logs[i], "key"), Val = S(logs[i], "val") });
                    }
                }
                c.What = logs.Count + " logs";
                c.Note = string.Join(" ", Enumerable.Range(0, logs.Count).Select(i => S(logs[i], "id")));
            }
            catch (Exception e)
            {
                c.Note = "unreadable: " + e.Message;
            }
            return "{}";
        }

        // ---- Family B: GSC, ?secretStr=<json with the default key>, reply with the default key.

        private string Gsc(string path, Call c)
        {
            JsonData reply;
            try
            {
                int i = c.Query.IndexOf("secretStr=");
                JsonData r = Parse(LTBaseSdkDes.LTBASE_Decrypt(i < 0 ? "" : c.Query.Substring(i + 10).Split('&')[0]));
                lock (State.Sync)
                {
                    reply = GscAnswer(path, r, c);
                }
            }
            catch (Exception e)
            {
                reply = GscReply(c, "1", "bad request: " + e.Message, null);
            }
            return LTBaseSdkDes.LTBASE_Encrypt(reply.ToJson());
        }

        private static JsonData GscReply(Call c, string status, string desc, JsonData data)
        {
            c.Note = c.Note ?? (status == "0" ? "ok" : "refused " + desc);
            JsonData o = Obj("status", status, "desc", desc, "reset", status);
            o["data"] = data ?? Obj();
            return o;
        }

        private JsonData GscAnswer(string path, JsonData r, Call c)
        {
            string b = BaseUrl;
            switch (path)
            {
                case "/api/sdk/notice/status.htm":
                    c.What = "notice status " + S(r, "noticeType");
                    if (St.NoticeRefusedServers.Contains(S(r, "serverId")))
                    {
                        return GscReply(c, "1", "server refused", null);
                    }
                    JsonData status = Obj("loginNoticePageUrl", St.LoginNotice ? b + St.LoginNoticePage : "",
                        "activityNoticePageUrl", St.ActivityNotice ? b + St.ActivityNoticePage : "",
                        "loginNoticePopupType", "0", "loginNoticePopupVersion", "1");
                    if (St.LoginNoticePage == null)
                    {
                        status["loginNoticePageUrl"] = null;
                    }
                    status["loginNoticeStatus"] = St.LoginNotice;
                    status["activityNoticeStatus"] = St.ActivityNotice;
                    c.Note = "login " + (St.LoginNotice ? "on" : "off") + ", activity " + (St.ActivityNotice ? "on" : "off");
                    return GscReply(c, "0", "", status);
                case "/api/sdk/notice/list.htm":
                    string type = S(r, "noticeType");
                    c.What = "notice list " + type;
                    St.GameNotices.TryGetValue(type, out var list);
                    JsonData items = Arr((list ?? new List<Dictionary<string, string>>())
                        .Select(n => Obj(n.SelectMany(kv => new[] { kv.Key, kv.Value }).ToArray())));
                    c.Note = items.Count + " notices";
                    return GscReply(c, "0", "", items);
                case "/api/sdk/inner/activity/get.htm":
                    string id = S(r, "activityId");
                    c.What = "activity " + id;
                    if (!St.Activities.TryGetValue(id, out var a))
                    {
                        return GscReply(c, "1", "no activity", null);
                    }
                    a.TryGetValue("activityName", out string name);
                    a.TryGetValue("activityContent", out string content);
                    return GscReply(c, "0", "", Obj("activityName", name, "url", b + St.ActivityPage + "?activityId=" + id, "activityContent", content));
                case "/api/sdk/question/link.htm":
                    string q = S(r, "questionId");
                    c.What = "questionnaire " + q;
                    return St.Questionnaires.Contains(q)
                        ? GscReply(c, "0", "", Obj("url", b + "/h5/question/question_index?questionId=" + q))
                        : GscReply(c, "1", "no questionnaire", null);
            }
            return GscReply(c, "1", "unknown interface", null);
        }
    }
}
