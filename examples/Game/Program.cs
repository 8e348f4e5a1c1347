// The game's part, and no more: the engine's paths, the canvas, the listener, the frame loop, and
// typed commands. A command is an LTBaseSDK method's name with its arguments ("LTBase_Login",
// "LTBaseSDKSendGameInfoLog 4010 key a=1"); an LTProduct, LTRoleInfo or dictionary argument is
// built from the remaining key=value words, and listeners print what they get. Also:
// "click <label>" clicks a button on screen, "page <function> <json>" acts as the open web page
// (but for the pay-result calls invokeSdkPayResult and invokeSdkPCPayStatus, which it refuses),
// "navigate <url>" sends the open page elsewhere (as a provider's redirect does), "screen" prints
// what is on the canvas, "wait <seconds>" lets frames run, "quit".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using dravanor;
using LitJson;
using ltbasesdk;
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;

namespace Game
{
    public static class Program
    {
        /// <summary>
        /// Filled by the reader thread and drained by the main loop, so it must be safe to share
        /// across both threads.
        /// </summary>
        private static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        /// <summary>
        /// Set by the reader thread when Console.ReadLine returns null; the main loop then finishes
        /// once the queue is empty.
        /// </summary>
        private static bool inputEnded;
        /// <summary>
        /// Counter for page calls, so ids run "p1", "p2", and so on.
        /// </summary>
        private static int pageCallId;

        /// <summary>Arguments: the persistent data folder (default "gamedata"), then the StreamingAssets folder.</summary>
        public static void Main(string[] args)
        {
            // With no arguments this is "gamedata" under the current directory, made absolute.
            Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "gamedata");
            // Without a second argument, StreamingAssets is taken from beside the program's base
            // directory rather than the current directory.
            Application.streamingAssetsPath = Path.GetFullPath(args.Length > 1 ? args[1]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"));
            // Ensures the data folder exists before the SDK writes there; an existing folder is
            // left as it is.
            Directory.CreateDirectory(Application.persistentDataPath);
            // Engine logging is on only when GAME_LOG is exactly "1".
            Debug.unityLogger.logEnabled = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
            BrowserGUI.Register();
            new GameObject("Canvas");
            // Every SDK result reaches the console as "callback <name> <values>", each value
            // formatted by Show.
            DravaNorListener.GetInstance().Handler = (name, values) =>
                Console.WriteLine("callback " + name + " " + string.Join(" ", values.Select(Show)));
            // Page calls can carry long payloads, so they are cut to 300 characters.
            Browser.PageCalled += call => Console.WriteLine("page call " + Cut(call.ToString()));
            Browser.AnyLoad += (browser, result) => Console.WriteLine("page loaded " + browser.Url);
            Application.urlOpened += url => Console.WriteLine("open url " + url);

            // Reading input on its own thread keeps frames running while the user types. Because
            // it is a background thread, it does not keep the process alive after Main returns.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    commands.Enqueue(line);
                }
                inputEnded = true;
            }) { IsBackground = true }.Start();

            // Each pass runs every queued command, then one engine frame, then sleeps 10 ms.
            while (true)
            {
                while (commands.TryDequeue(out string line))
                {
                    // Only "quit" returns false; Main then ends at once and skips any lines still
                    // queued.
                    if (!Run(line.Trim()))
                    {
                        return;
                    }
                }
                // After the last input line, frames run for one more second (the condition never
                // holds) so late callbacks still print.
                if (inputEnded && commands.IsEmpty)
                {
                    EngineLoop.RunUntil(() => false, 1);
                    return;
                }
                EngineLoop.RunFrame();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Splits the line into words and runs one command. Any exception is printed as "error
        /// &lt;message&gt;" and the loop goes on. Returns false only for "quit".
        /// </summary>
        private static bool Run(string line)
        {
            // A double-quoted run is one word without its quotes: click "Log in" gives ["click",
            // "Log in"]. Everything else splits at whitespace.
            List<string> words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>()
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
            // Blank lines and lines whose first word starts with "#" are skipped.
            if (words.Count == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            string name = words[0];
            List<string> rest = words.Skip(1).ToList();
            try
            {
                switch (name)
                {
                    case "quit":
                        return false;
                    case "wait":
                        // Parsed with the invariant culture, so "0.5" means half a second in any
                        // locale. A missing argument throws and is reported as an error.
                        EngineLoop.RunUntil(() => false, double.Parse(rest[0], CultureInfo.InvariantCulture));
                        break;
                    case "screen":
                        GameObject canvas = GameObject.Find(LTBaseDataCollector.GetInstance().CanvasName);
                        foreach (Text t in canvas.GetComponentsInTree<Text>())
                        {
                            Console.WriteLine("screen " + t.gameObject.name + ": " + t.text);
                        }
                        break;
                    case "click":
                        // A button matches by the text of its first child Text or by its object
                        // name. When several match, the last one found is clicked.
                        Button button = UnityEngine.Object.FindObjectsOfType<Button>().LastOrDefault(b =>
                            b.GetComponentInChildren<Text>()?.text == rest[0] || b.gameObject.name == rest[0]);
                        // Printed before the click, so "clicked" comes before any output the click
                        // causes.
                        Console.WriteLine(button == null ? "no button " + rest[0] : "clicked " + rest[0]);
                        button?.onClick.Invoke();
                        break;
                    case "page":
                        if (rest[0] == "invokeSdkPayResult" || rest[0] == "invokeSdkPCPayStatus")
                        {
                            Console.WriteLine("won't act as " + rest[0] + ": only a payment's own page reports its result");
                            break;
                        }
                        Browser browser = UnityEngine.Object.FindObjectsOfType<Browser>().LastOrDefault();
                        // The counter is incremented before use, so the first page call gets "p1".
                        string id = "p" + ++pageCallId;
                        // The JSON is taken from the raw line rather than from the words, so its
                        // spaces and quotes survive. The search starts after "page" so the
                        // function name cannot match inside it. For example, page f {"a": 1} gives
                        // {"a": 1}.
                        string json = line.Substring(line.IndexOf(rest[0], "page".Length) + rest[0].Length).Trim();
                        // Empty JSON is passed as null. "no page function" also covers the case
                        // where no browser exists.
                        bool called = browser != null && browser.CallFromPage(rest[0], id, json.Length > 0 ? json : null);
                        Console.WriteLine(called ? "page " + rest[0] + " id " + id : "no page function " + rest[0]);
                        break;
                    case "navigate":
                        // Last throws when no browser exists, which is reported as an error.
                        UnityEngine.Object.FindObjectsOfType<Browser>().Last().Url = rest[0];
                        break;
                    default:
                        // Any other first word is taken as an LTBaseSDK method name.
                        CallSdk(name, rest);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error " + e.Message);
            }
            return true;
        }

        /// <summary>Calls the LTBaseSDK method of that name whose parameters the words can fill.</summary>
        private static void CallSdk(string name, List<string> words)
        {
            // Among overloads, the one whose count of non-interface parameters is closest to the
            // word count wins. Interface parameters get listeners and use no words. Ties go to
            // whichever GetMethods lists first.
            MethodInfo method = typeof(LTBaseSDK).GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == name)
                .OrderBy(m => Math.Abs(m.GetParameters().Count(p => !p.ParameterType.IsInterface) - words.Count))
                .FirstOrDefault();
            if (method == null)
            {
                Console.WriteLine("no command " + name);
                return;
            }
            // Words are used up left to right, in parameter order.
            Queue<string> queue = new Queue<string>(words);
            object[] values = method.GetParameters().Select(p => Argument(p, queue)).ToArray();
            object result = method.Invoke(LTBaseSDK.GetInstance(), values);
            // Void methods print nothing; other methods print "result <name> <value>".
            if (method.ReturnType != typeof(void))
            {
                Console.WriteLine("result " + name + " " + Show(result));
            }
        }

        /// <summary>
        /// Turns the next words into one argument. An interface gets a new PrintingListener. A
        /// string takes one word, or else the default value or null. An int parses one word and
        /// throws when none is left. Any other type takes consecutive key=value words.
        /// </summary>
        private static object Argument(ParameterInfo p, Queue<string> words)
        {
            Type t = p.ParameterType;
            if (t.IsInterface)
            {
                return new PrintingListener();
            }
            if (t == typeof(string))
            {
                return words.Count > 0 ? words.Dequeue() : (p.HasDefaultValue ? p.DefaultValue : null);
            }
            if (t == typeof(int))
            {
                return int.Parse(words.Dequeue());
            }
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            // Stops at the first word without "="; it splits at the first "=", so b=x=y gives b →
            // "x=y". A repeated key keeps its last value.
            while (words.Count > 0 && words.Peek().Contains("="))
            {
                string w = words.Dequeue();
                pairs[w.Substring(0, w.IndexOf('='))] = w.Substring(w.IndexOf('=') + 1);
            }
            if (t == typeof(Dictionary<string, string>))
            {
                return pairs;
            }
            if (t == typeof(Dictionary<string, object>))
            {
                return pairs.ToDictionary(e => e.Key, e => (object)e.Value);
            }
            // Needs a public parameterless constructor. Each pair sets the public property whose
            // name matches without regard to case; unknown keys are ignored. A property that is
            // not a string makes SetValue throw.
            object o = Activator.CreateInstance(t);
            foreach (KeyValuePair<string, string> e in pairs)
            {
                t.GetProperty(e.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)?.SetValue(o, e.Value);
            }
            return o;
        }

        /// <summary>
        /// Longer than 300 characters: the first 300 plus "...".
        /// </summary>
        private static string Cut(string text)
        {
            return text.Length > 300 ? text.Substring(0, 300) + "..." : text;
        }

        /// <summary>
        /// null prints as "null", strings and primitives through ToString, JsonData as its own
        /// JSON, and anything else through LitJson serialisation.
        /// </summary>
        private static string Show(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive)
            {
                return value == null ? "null" : value.ToString();
            }
            return value is JsonData json ? json.ToJson() : JsonMapper.ToJson(value);
        }

        /// <summary>
        /// Yields the object's own component first, then each child's subtree in child order, which
        /// gives a depth-first, top-down order.
        /// </summary>
        private static IEnumerable<T> GetComponentsInTree<T>(this GameObject go) where T : class
        {
            T own = go.GetComponent<T>();
            IEnumerable<T> found = own == null ? Enumerable.Empty<T>() : new[] { own };
            for (int i = 0; i < go.transform.childCount; i++)
            {
                found = found.Concat(go.transform.GetChild(i).gameObject.GetComponentsInTree<T>());
            }
            return found;
        }

        /// <summary>The game's listeners: each prints what it gets.</summary>
        private class PrintingListener : LTBaseGiftCodeListener, LTBaseSDKActivityDetilsListener, LTBaseSDKNoticeListener,
            LTBaseGameNoticeListener, LTBaseUpdatePCDNPathListener, LTBaseAccountBindListener, LTBaseQRcodeListener
        {
            /// <summary>
            /// Prints "listener &lt;name&gt; &lt;values&gt;" with each value passed through Show.
            /// </summary>
            private static void Print(string what, params object[] values)
            {
                Console.WriteLine("listener " + what + " " + string.Join(" ", values.Select(Show)));
            }

            public void GiftCodeSuccess(string giftid, string extendParams) => Print("GiftCodeSuccess", giftid, extendParams);
            public void GiftCodeFail(int code, string msg) => Print("GiftCodeFail", code, msg);
            public void getNoticeSuccess(int status, int requestStatus, string res) => Print("getNoticeSuccess", status, requestStatus, res);
            public void getNoticeFail(int code) => Print("getNoticeFail", code);
            public void getPathSuccess(JsonData data) => Print("getPathSuccess", data);
            public void getPathFail(int code) => Print("getPathFail", code);
            public void QRcodeClose() => Print("QRcodeClose");
            public void LTBaseSDKActivityDetilsStart(string activityId) => Print("ActivityDetilsStart", activityId);
            public void LTBaseSDKActivityDetilsClose(string activityId, string data) => Print("ActivityDetilsClose", activityId, data);
            public void LTBaseSDKNoActivityDetils(string activityId) => Print("NoActivityDetils", activityId);
            public void LTBaseSDKLoginNoticeStart() => Print("LoginNoticeStart");
            public void LTBaseSDKLoginNoticeClose() => Print("LoginNoticeClose");
            public void LTBaseSDKNoLoginNotice() => Print("NoLoginNotice");
            public void LTBaseSDKActivityNoticeStart() => Print("ActivityNoticeStart");
            public void LTBaseSDKNoActivityNotice() => Print("NoActivityNotice");
            public void LTBaseSDKActivityNoticeClose(string data) => Print("ActivityNoticeClose", data);
            public void LTBaseBindSuccess(int type, string data) => Print("BindSuccess", type, data);
            public void LTBaseBindFail(int type, string data) => Print("BindFail", type, data);
        }
    }
}
