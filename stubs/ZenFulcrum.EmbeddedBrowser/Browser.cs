// Stand-in for ZenFulcrum Embedded Browser's Browser component (an embedded Chromium renderer).
// It renders nothing and runs no script. Setting Url fetches the page (a GET on a worker thread,
// or a file for localGame://) and raises the load events on the main thread through EngineLoop.
// What a page would do is done by the host: CallFromPage calls the functions the
// code registered, and every CallFunction into the page is raised to the host (PageCalled).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    /// <summary>One call from C# into the page: CallFunction(Name, Args).</summary>
    public sealed class PageCall
    {
        public Browser Browser { get; internal set; }

        public string Name { get; internal set; }

        public JSONNode[] Args { get; internal set; }

        /// <summary>The call as JavaScript would see it, e.g. pcCallback("\"7\"", "true").</summary>
        public override string ToString()
        {
            return Name + "(" + string.Join(", ", Args.Select(a => a.ToString())) + ")";
        }
    }

    public sealed class CookieManager
    {
        internal CookieContainer Cookies { get; private set; } = new CookieContainer();

        public void ClearAll()
        {
            Cookies = new CookieContainer();
        }
    }

    public class Browser : MonoBehaviour
    {
        public delegate void JSCallback(JSONNode args);

        private static readonly CookieManager cookieManager = new CookieManager();

        private readonly Dictionary<string, JSCallback> functions = new Dictionary<string, JSCallback>();
        private readonly List<Action> whenLoaded = new List<Action>();
        private readonly List<KeyValuePair<float, Action>> replacers = new List<KeyValuePair<float, Action>>();
        private readonly List<string> history = new List<string>();
        private int historyIndex = -1;
        private int navigation;
        private int replacerNavigation = -1;
        private bool inReplacer;
        private string url = "";

        public Color32 baseColor = new Color32(0, 0, 0, 0);

        public event Action<JSONNode> onLoad;

        public event Action<JSONNode> onFetchError;

        public event Action onNavStateChange;

        /// <summary>Host side: raised for every CallFunction into any page.</summary>
        public static event Action<PageCall> PageCalled;

        /// <summary>Host side: raised for every page that any browser loaded (payload as onLoad).</summary>
        public static event Action<Browser, JSONNode> AnyLoad;

        /// <summary>The folder that localGame://host/path maps to.</summary>
        private static string LocalGameRoot => Path.Combine(Application.streamingAssetsPath, "BrowserAssets");

        /// <summary>Seconds a page fetch may take before it fails with ERR_TIMED_OUT.</summary>
        private const int FetchTimeoutSeconds = 30;

        public string Url
        {
            get { return url; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("Url must not be empty");
                }
                Navigate(value, -1);
            }
        }

        public float Zoom { get; set; }

        public CookieManager CookieManager => cookieManager;

        /// <summary>True once the page asked for last has loaded, until the next navigation.</summary>
        public bool IsLoaded { get; private set; }

        public void WhenLoaded(Action callback)
        {
            whenLoaded.Add(callback);
        }

        public void QueuePageReplacer(Action replacer, float priority)
        {
            replacers.Add(new KeyValuePair<float, Action>(priority, replacer));
        }

        public void RegisterFunction(string name, JSCallback callback)
        {
            functions[name] = callback;
        }

        /// <summary>Runs no script: records the call, raises PageCalled, resolves on the next frame with undefined.</summary>
        public IPromise<JSONNode> CallFunction(string name, params JSONNode[] arguments)
        {
            PageCall call = new PageCall
            {
                Browser = this,
                Name = name,
                Args = (arguments ?? new JSONNode[0]).Select(a => a ?? JSONNode.NullNode).ToArray()
            };
            PageCalled?.Invoke(call);
            Promise<JSONNode> promise = new Promise<JSONNode>();
            EngineLoop.Post(() =>
            {
                if (this != null)
                {
                    promise.Resolve(JSONNode.InvalidNode);
                }
            });
            return promise;
        }

        public IPromise<JSONNode> EvalJSCSP(string script, string scriptURL = "scripted command")
        {
            Promise<JSONNode> promise = new Promise<JSONNode>();
            promise.Resolve(JSONNode.InvalidNode);
            return promise;
        }

        public void GoBack()
        {
            if (historyIndex > 0)
            {
                Navigate(history[historyIndex - 1], historyIndex - 1);
            }
        }

        public void GoForward()
        {
            if (historyIndex + 1 < history.Count)
            {
                Navigate(history[historyIndex + 1], historyIndex + 1);
            }
        }

        public void ShowDevTools(bool show = true)
        {
        }

        /// <summary>Calls a registered function with its argument array (main thread).
        /// False if no function has that name. An exception from the function reaches the caller.</summary>
        private bool InvokeRegistered(string name, JSONNode args)
        {
            if (!functions.TryGetValue(name, out JSCallback callback))
            {
                return false;
            }
            callback(args ?? JSONNode.Array(new JSONNode[0]));
            return true;
        }

        /// <summary>The page's bridge call fn({id: id, data: data}): id is a string; dataJson is JSON text, or null for no data.</summary>
        public bool CallFromPage(string name, string id, string dataJson = null)
        {
            JSONNode arg = dataJson == null ? JSONNode.Object("id", id) : JSONNode.Object("id", id, "data", JSONNode.Parse(dataJson));
            return InvokeRegistered(name, JSONNode.Array(new[] { arg }));
        }

        private void Navigate(string target, int historySlot)
        {
            url = target;
            IsLoaded = false;
            int nav = ++navigation;
            if (inReplacer)
            {
                replacerNavigation = nav;
            }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                string finalUrl = target;
                int status = 200;
                string error = Fetch(target, ref finalUrl, ref status);
                EngineLoop.Post(() => Finish(nav, historySlot, finalUrl, status, error));
            });
        }

        /// <summary>Gets the page on a worker thread; null on success, else a Chromium error name.</summary>
        private string Fetch(string target, ref string finalUrl, ref int status)
        {
            const string local = "localgame://";
            try
            {
                if (target.StartsWith(local, StringComparison.OrdinalIgnoreCase))
                {
                    string rel = Uri.UnescapeDataString(target.Substring(local.Length).Split('?', '#')[0]);
                    string path = Path.Combine(LocalGameRoot, rel.Replace('/', Path.DirectorySeparatorChar));
                    return File.Exists(path) ? null : "ERR_FILE_NOT_FOUND";
                }
                if (!Uri.TryCreate(target, UriKind.Absolute, out Uri uri))
                {
                    return "ERR_INVALID_URL";
                }
                if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                {
                    return "ERR_UNKNOWN_URL_SCHEME";
                }
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = "GET";
                request.CookieContainer = cookieManager.Cookies;
                request.Timeout = FetchTimeoutSeconds * 1000;
                request.ReadWriteTimeout = FetchTimeoutSeconds * 1000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    finalUrl = response.ResponseUri.ToString();
                    status = (int)response.StatusCode;
                }
                return null;
            }
            catch (WebException e)
            {
                switch (e.Status)
                {
                    case WebExceptionStatus.ProtocolError: return "ERR_HTTP_RESPONSE_CODE_FAILURE";
                    case WebExceptionStatus.ConnectFailure: return "ERR_CONNECTION_REFUSED";
                    case WebExceptionStatus.NameResolutionFailure: return "ERR_NAME_NOT_RESOLVED";
                    case WebExceptionStatus.Timeout: return "ERR_TIMED_OUT";
                    case WebExceptionStatus.TrustFailure:
                    case WebExceptionStatus.SecureChannelFailure: return "ERR_SSL_PROTOCOL_ERROR";
                    default: return "ERR_FAILED";
                }
            }
            catch (Exception)
            {
                return "ERR_FAILED";
            }
        }

        /// <summary>Main thread: raises the events of a finished load, unless a newer one started or the browser is gone.</summary>
        private void Finish(int nav, int historySlot, string finalUrl, int status, string error)
        {
            if (this == null || nav != navigation)
            {
                return;
            }
            if (error != null)
            {
                JSONNode fail = JSONNode.Object("error", error, "url", finalUrl);
                Raise(() => onFetchError?.Invoke(fail));
                // The best replacer queued for this load: highest priority, the later call on a tie.
                // A page that a replacer loaded and that fails runs none, lest it loop for ever.
                Action best = null;
                float bestPriority = 0;
                foreach (KeyValuePair<float, Action> r in replacers)
                {
                    if (best == null || r.Key >= bestPriority)
                    {
                        best = r.Value;
                        bestPriority = r.Key;
                    }
                }
                replacers.Clear();
                if (best != null && nav != replacerNavigation)
                {
                    inReplacer = true;
                    Raise(best);
                    inReplacer = false;
                }
                return;
            }
            replacers.Clear();
            url = finalUrl;
            IsLoaded = true;
            if (historySlot < 0)
            {
                history.RemoveRange(historyIndex + 1, history.Count - historyIndex - 1);
                history.Add(url);
                historyIndex = history.Count - 1;
            }
            else
            {
                historyIndex = historySlot;
            }
            JSONNode load = JSONNode.Object("status", JSONNode.Number(status), "url", url);
            Raise(() => onLoad?.Invoke(load));
            Raise(() => AnyLoad?.Invoke(this, load));
            Raise(() => onNavStateChange?.Invoke());
            Action[] pending = whenLoaded.ToArray();
            whenLoaded.Clear();
            foreach (Action a in pending)
            {
                Raise(a);
            }
        }

        /// <summary>Runs one handler if the browser still exists; an exception is logged, as a page event's would be.</summary>
        private void Raise(Action handler)
        {
            if (this == null)
            {
                return;
            }
            try
            {
                handler();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
            }
        }
    }
}
