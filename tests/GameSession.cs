using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using dravanor;
using ltbasesdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenFulcrum.EmbeddedBrowser;
using Process = System.Diagnostics.Process;
using ProcessStartInfo = System.Diagnostics.ProcessStartInfo;

namespace Tests
{
    /// <summary>
    /// One run of the game, in a process of its own so that the SDK's singletons start fresh:
    /// the host's part (paths, canvas, listener) and the frame loop, driven by the test.
    /// </summary>
    public class GameSession
    {
        public static GameSession Current;
        public readonly List<KeyValuePair<string, object[]>> Callbacks = new List<KeyValuePair<string, object[]>>();
        public readonly List<PageCall> PageCalls = new List<PageCall>();
        public readonly List<string> OpenedUrls = new List<string>();
        public readonly string Dir;
        private int pageId;

        private GameSession(string dir)
        {
            Dir = dir;
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture;
            Application.persistentDataPath = Path.Combine(dir, "data");
            Application.streamingAssetsPath = Path.Combine(dir, "StreamingAssets");
            Directory.CreateDirectory(Application.persistentDataPath);
            Debug.unityLogger.logEnabled = false;
            BrowserGUI.Register();
            new GameObject("Canvas");
            DravaNorListener.GetInstance().Handler = (name, values) => Callbacks.Add(new KeyValuePair<string, object[]>(name, values));
            Browser.PageCalled += PageCalls.Add;
            Application.urlOpened += OpenedUrls.Add;
        }

        /// <summary>The server stand-in's port: LT_TEST_PORT, else the one the SDK's data names.</summary>
        public static readonly int Port = int.TryParse(Environment.GetEnvironmentVariable("LT_TEST_PORT"), out int p) ? p : 18511;

        /// <summary>A test folder holding a copy of the SDK's StreamingAssets (pointed at Port), which a test may edit.</summary>
        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ltgame-" + Guid.NewGuid().ToString("N"));
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(dir, "StreamingAssets", file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.WriteAllText(target, File.ReadAllText(file).Replace("127.0.0.1:18511", "127.0.0.1:" + Port));
            }
            return dir;
        }

        /// <summary>
        /// Runs body in a process of its own (this assembly's Main) for the game in dir; returns
        /// what the body left in Output. The body is a lambda that captures nothing.
        /// </summary>
        public static string Run(string dir, Action body, string input = null)
        {
            string inputFile = Path.Combine(dir, "input"), outputFile = Path.Combine(dir, "output");
            File.Delete(outputFile);
            File.Delete(inputFile);
            if (input != null)
            {
                File.WriteAllText(inputFile, input);
            }
            ProcessStartInfo start = new ProcessStartInfo("mono",
                "--debug \"" + typeof(GameSession).Assembly.Location + "\" \"" + dir + "\" " + body.Method.MetadataToken)
            {
                UseShellExecute = false,
                RedirectStandardError = true
            };
            using (Process game = Process.Start(start))
            {
                Task<string> error = game.StandardError.ReadToEndAsync();
                if (!game.WaitForExit(120000))
                {
                    game.Kill();
                    throw new Exception("the game did not end");
                }
                if (game.ExitCode != 0)
                {
                    // Assertion exceptions do not cross processes; their text does.
                    throw new Exception(error.Result);
                }
            }
            return File.Exists(outputFile) ? File.ReadAllText(outputFile) : null;
        }

        /// <summary>The game's process: dir and the body's metadata token.</summary>
        public static void Main(string[] args)
        {
            string dir = args[0];
            MethodBase body = typeof(GameSession).Module.ResolveMethod(int.Parse(args[1]));
            string inputFile = Path.Combine(dir, "input");
            int code = 0;
            try
            {
                Input = File.Exists(inputFile) ? File.ReadAllText(inputFile) : null;
                Current = new GameSession(dir);
                body.Invoke(body.IsStatic ? null : Activator.CreateInstance(body.DeclaringType, true), null);
                if (Output != null)
                {
                    File.WriteAllText(Path.Combine(dir, "output"), Output);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
                code = 1;
            }
            // The process ends at once, as a game that is closed, without waiting for the SDK's
            // requests in flight (Environment.Exit can wait on them for ever under Mono).
            _exit(code);
        }

        [DllImport("libc")]
        private static extern void _exit(int status);

        public static string Input { get; private set; }

        public static string Output { get; set; }

        public static LTBaseSDK Sdk => LTBaseSDK.GetInstance();

        public bool Until(Func<bool> condition, double seconds = 20)
        {
            return EngineLoop.RunUntil(condition, seconds);
        }

        public void Frames(double seconds)
        {
            EngineLoop.RunUntil(() => false, seconds);
        }

        /// <summary>Values of the first callback of that name not yet taken; fails after the timeout.</summary>
        public object[] Take(string name, double seconds = 20)
        {
            Assert.True(Until(() => Callbacks.Any(c => c.Key == name), seconds),
                "no " + name + "; got " + string.Join(", ", Callbacks.Select(c => c.Key)));
            KeyValuePair<string, object[]> found = Callbacks.First(c => c.Key == name);
            Callbacks.Remove(found);
            return found.Value;
        }

        public bool Has(string name)
        {
            return Callbacks.Any(c => c.Key == name);
        }

        /// <summary>Start and init, as a game does, up to the end of the update check.</summary>
        public void Init()
        {
            Sdk.LTBase_Start();
            Sdk.LTBase_init("1.0.0", "1", "");
            Take("onInitSuccess");
            Assert.True(Until(() => LTBaseDataCollector.GetInstance().isBaseNetInitSuccess), "network init did not finish");
        }

        /// <summary>Init, then the login as a game calls it; the uid that the game got.</summary>
        public string LogIn()
        {
            Init();
            Sdk.LTBase_Login();
            return ((UserInfo)Take("onLoginSuccess")[0]).uid;
        }

        public Button Button(string label)
        {
            return UnityEngine.Object.FindObjectsOfType<Button>()
                .LastOrDefault(b => b.GetComponentInChildren<Text>()?.text == label || b.gameObject.name == label);
        }

        public void Click(string label)
        {
            Button button = Button(label);
            Assert.True(button != null, "no button " + label);
            button.onClick.Invoke();
        }

        /// <summary>The newest open page, once it has loaded.</summary>
        public Browser Page(string pathPart = "")
        {
            Browser found = null;
            Assert.True(Until(() => (found = UnityEngine.Object.FindObjectsOfType<Browser>()
                .LastOrDefault(b => b.IsLoaded && b.Url.Contains(pathPart))) != null), "no page " + pathPart);
            return found;
        }

        /// <summary>Calls a function that the SDK registered in the page, as the page would.</summary>
        public string CallPage(string function, string dataJson = null)
        {
            string id = "t" + ++pageId;
            Assert.True(Page().CallFromPage(function, id, dataJson), "page has no " + function);
            return id;
        }

        /// <summary>The argument of the newest call of that function into a page whose URL contains pathPart.</summary>
        public string PageCall(string function, string pathPart = "")
        {
            PageCall call = null;
            Assert.True(Until(() => (call = PageCalls.LastOrDefault(c => c.Name == function && c.Browser.Url.Contains(pathPart))) != null),
                "no " + function + " in " + pathPart);
            return (string)call.Args[0];
        }

        /// <summary>What the SDK answered (pcCallback) to the page call with that id.</summary>
        public string Answer(string id)
        {
            PageCall call = null;
            Assert.True(Until(() => (call = PageCalls.LastOrDefault(c => c.Name == "pcCallback" && (string)c.Args[0] == "\"" + id + "\"")) != null),
                "no answer to " + id);
            return (string)call.Args[1];
        }
    }
}
